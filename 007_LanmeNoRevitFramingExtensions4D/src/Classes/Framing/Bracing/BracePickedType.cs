/*
 * Whether a picked brace is vertical (0) or horizontal (1).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public enum BracePickedType
    {
        Vertical = 0,
        Horizontal = 1
    }
}
