/*
 * Enumerates the sheeting edges and holes that can be trimmed in export; the number in each name
 * runs one ahead of its zero-based value, so OpeningEdges_Nr1 is 0 and InternalSheatingEdges_Nr6
 * is 5.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SheetingTrimmingType
    {
        OpeningEdges_Nr1,                  // Sheeting Trimming on Opening Edges
        SheetingEnds_Nr2,                  // Sheeting Trimming on Sheeting Ends
        SheetingSides_Nr3,                  // Sheeting Trimming on Sheeting Edges
        SheetingHoles_Nr4,                  // Sheeting Trimming on Sheeting Holes
        SheetingHoles_Nr5,                // Sheeting Trimming on Sheeting Holes of the internal sheeting part
        InternalSheatingEdges_Nr6            //Sheeting Trimming on Sheeting Edges of the internal sheeting part       
    }
}
