/*
 * When a member's end is marked extended: never, at an L connection, at a T connection, or at any connection;
 * ToFace: extended to the face of the member it meets (VerticalFreeNoggingsFromHorSplitter).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public enum ExtendEndType
    {
        NoExtend,
        ExtendWhenLConnection,
        ExtendWhenTConnection,
        ExtendWhenAnyConnection,
        ToFace
    }
}
