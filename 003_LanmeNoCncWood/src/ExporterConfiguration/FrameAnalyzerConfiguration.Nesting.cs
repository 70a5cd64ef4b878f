/*
 * The stock a frame's sheathing parts are nested onto; without it (or its material parameter)
 * the sheathing is not nested.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class FrameAnalyzerConfiguration
    {
        public SheathingNestingStock SheathingNestingStock { get; set; }
    }
}
