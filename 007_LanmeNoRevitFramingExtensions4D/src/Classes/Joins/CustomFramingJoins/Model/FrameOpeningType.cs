/*
 * Which kind of opening a custom join's elements belong to: a single opening or a joined one
 * (openings side by side sharing trimmers, headers and sills).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public enum FrameOpeningType
    {
        StandardOpening = 0,
        JoinedOpening = 1,
    }
}
