/*
 * The side of a part's outline an edge lies on, seen in the frame's vectors; CENTER marks the
 * centre lines of a sheet, and the two VERTICAL_FROM_OUTTER values the vertical lines measured
 * from the sheet's outer left or right edge.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public enum EdgePosition
    {
        Bottom,
        Top,
        Left,
        Right,
        CENTER,
        VERTICAL_FROM_OUTTER_LEFT,
        VERTICAL_FROM_OUTTER_BRIGHT
    }
}
