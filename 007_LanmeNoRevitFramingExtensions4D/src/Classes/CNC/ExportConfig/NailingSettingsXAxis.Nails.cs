/*
 * Whether the nailing is done, and the nailing device and nail length the CNC export writes for it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class NailingSettingsXAxis
    {
        public bool Perform { get; set; }

        public int NailingDeviceIndex { get; set; }

        public double NailLength { get; set; }
    }
}
