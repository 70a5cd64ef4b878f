/*
 * From which end of the frame host whole sheets are laid along its width: from the start, from the
 * end, or from both ends towards the middle.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public enum HorizontalSheathingDirection
    {
        FromStart,
        FromEnd,
        Both
    }
}
