/*
 * How a framing service chooses the configuration it frames a host with: by the framing
 * configuration it is given. Written from its caller (OpeningConfigurationApplyManager).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public enum ConfigurationPickMode
    {
        ByFramingConfig
    }
}
