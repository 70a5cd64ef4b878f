/*
 * What a siding nailing rule writes (nail points, nailing features or both), with which nailing
 * device, and whether nails falling in blocked areas are left out.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class SidingNailingConfig
    {
        public SidingNailingCommand NailingCommand { get; set; }

        public int NailingDeviceIndex { get; set; }

        public bool NoNailsInBlockedAreas { get; set; }
    }
}
