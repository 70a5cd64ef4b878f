/*
 * What the CNC export writes the bottom and top pads as: as plates (UG/OG) or as studs (LS).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PadsConfiguration
    {
        public BottomPadType BottomPadsAs { get; set; }

        public TopPadType TopPadsAs { get; set; }
    }
}
