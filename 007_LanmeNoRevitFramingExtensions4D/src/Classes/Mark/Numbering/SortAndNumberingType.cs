/*
 * The numbering steps a numbering setup can run: CNC marking positions, marks of structural
 * connections, marks of structural framing by id, by wall mark or by assembly name, and numbering
 * of frame elements from the frame's start to its end.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public enum SortAndNumberingType
    {
        WritePossitionForCncMark,
        SortStrConnectionsByMark,
        SortStrFramingById,
        SortStrFramingByWallMark,
        SortStrFramingByAssemblyName,
        SortStructuralFramingFromStartToEnd
    }
}
