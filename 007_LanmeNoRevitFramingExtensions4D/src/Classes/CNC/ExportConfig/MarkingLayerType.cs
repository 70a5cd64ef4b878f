/*
 * Selects the nailer layer a marking operation targets in machine export.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum MarkingLayerType
    {

        VerticalNailers_Nr1,  // Nailers marking on vertical nailers
        HorizontalNailers_Nr2, // Nailers marking on horizontal nailers
        // Names the CNC export uses for the same values.
        Vertical = VerticalNailers_Nr1, Horizontal = HorizontalNailers_Nr2
    }
}
