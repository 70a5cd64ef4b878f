/*
 * Selects which value, if any, names an element in export output.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum ElementIdNameType
    {
        None,
        CNCMark,
        MaterialName,
        FMSortMark,
        Mark,
        // Names the CNC export uses for the same choices.
        Id = None,
        HostName = CNCMark, CNCPartNumber = CNCMark,
        LayerMaterialName = MaterialName, Composite = MaterialName,
        PanelMark = FMSortMark,
        MarkOrId = Mark
    }
}
