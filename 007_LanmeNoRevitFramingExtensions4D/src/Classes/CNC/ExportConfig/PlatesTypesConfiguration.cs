/*
 * What the CNC export writes the bottom and top plates as: as plates (UG/OG) or as horizontal
 * studs (LS).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PlatesTypesConfiguration
    {
        public BottomPlateType BottomPlateAs { get; set; }

        public TopPlateType TopPlateAs { get; set; }
    }
}
