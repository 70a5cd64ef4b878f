/*
 * Selects the tool: SmartDetails, which is 0 and the default, or MepHangers.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public enum SmartDetailsToolType
    {
        SmartDetails,
        MepHangers
    }
}
