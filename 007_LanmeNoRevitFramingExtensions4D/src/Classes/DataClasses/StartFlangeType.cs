/*
 * Chooses a start flange source: default, self, external or the profile node the segment ends at.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum StartFlangeType
    {
        Default,
        Self,
        External,
        Node
    }
}
