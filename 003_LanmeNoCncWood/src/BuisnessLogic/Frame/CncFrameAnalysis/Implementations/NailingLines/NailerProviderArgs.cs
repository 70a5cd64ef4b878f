/*
 * Carries a sheathing layer's index and its nailing configuration into NailerProvider.Provide,
 * which clamps the index to 1..3 before reading per-layer values.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines
{
    public class NailerProviderArgs
    {
        public int LayerIndex { get; set; }
        public SheatingNailingConfig Config { get; set; }

        public NailerProviderArgs(int layerIndex, SheatingNailingConfig config)
        {
            LayerIndex = layerIndex;
            Config = config;
        }
    }
}
