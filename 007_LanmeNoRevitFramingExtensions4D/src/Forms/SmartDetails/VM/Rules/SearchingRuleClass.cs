/*
 * Kinds of rule search; 0 is Invalid, which is the default value.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public enum SearchingRuleClass
    {
        Invalid = 0,
        None = 1,
        Surface = 2,
        VirtualIntersection = 3,
    }
}
