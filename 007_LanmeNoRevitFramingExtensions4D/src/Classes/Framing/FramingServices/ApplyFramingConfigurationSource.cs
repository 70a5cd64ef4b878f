/*
 * Where a framing configuration is applied from: the opening configuration window (applying an
 * opening configuration to a picked opening). Written from its caller (OpeningConfigurationApplyManager).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public enum ApplyFramingConfigurationSource
    {
        Opening
    }
}
