/*
 * Separates detail configurations (0, the default) from split configurations (1).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public enum SmartDetailsConfigurationType
    {
        Details = 0,
        Splits = 1,
        Default = Details
    }
}
