/*
 * Carries the parsed frame and one frame layer into the layer analyzers. The flag chooses which of
 * the layer's element sets gets parsed.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class BeamsLayerAnalyzerArgs
    {
        public IParsedHost ParsedFrame { get; private set; }
        public FrameLayerM Layer { get; private set; }
        /// <summary>
        /// This stays false unless the three-argument constructor is used. When it is true,
        /// BeamsOperationsAnalyzerOnlyGeometry reads LayerNailingFreeZoneElements instead of
        /// LayerElements.
        /// </summary>
        public bool NailingFreeZoneElements { get; private set; }

        public BeamsLayerAnalyzerArgs(IParsedHost parsedFrame, FrameLayerM layer)
        {
            ParsedFrame = parsedFrame;
            Layer = layer;
        }

        public BeamsLayerAnalyzerArgs(IParsedHost parsedFrame, FrameLayerM layer, bool nailingFreeZoneElements) : this(parsedFrame, layer)
        {
            NailingFreeZoneElements = nailingFreeZoneElements;
        }
    }
}
