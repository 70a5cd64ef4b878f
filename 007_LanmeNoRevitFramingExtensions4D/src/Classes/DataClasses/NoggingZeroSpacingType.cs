/*
 * Selects no side, the left side or the right side for nogging zero spacing.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum NoggingZeroSpacingType
    {
        None,
        Left,
        Right
    }
}
