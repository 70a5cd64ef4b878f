/*
 * Nailing along a member: whether it is done, the offsets of the nailing line from the member's
 * start, end and side, the spacing of the nails and the nailing device.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class FramingNailConfiguration
    {
        public bool Perform { get; set; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        public double SideOffset { get; set; }

        public double NailingSpacing { get; set; }

        public int NailingDeviceIndex { get; set; }
    }
}
