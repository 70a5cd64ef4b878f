/*
 * The stock boards the frame's sheathing is nested on.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class FrameAnalyzerConfiguration
    {
        public SheathingNestingStock SheathingNestingStock { get; set; }
    }
}
