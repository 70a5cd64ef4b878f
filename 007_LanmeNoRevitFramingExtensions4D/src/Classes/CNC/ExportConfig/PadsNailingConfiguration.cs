/*
 * The nailing of the pads (the members laid on the plates): a nailing along each pad, whose
 * spacing grows by IncrementalNailingSpacing from nail to nail.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PadsNailingConfiguration : FramingNailConfiguration
    {
        public double IncrementalNailingSpacing { get; set; }
    }
}
