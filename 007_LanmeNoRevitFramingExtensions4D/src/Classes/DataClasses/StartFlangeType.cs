/*
 * Chooses a start flange source: default, self or external.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum StartFlangeType
    {
        Default,
        Self,
        External
    }
}
