/*
 * A frame the parts (sheathing) of a host are split by: the framed host, its frame, and whether the
 * frame stands in the same layer as the parts.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplitByFrame
    {
        public SplitByFrame(FramingHost frameHost, TotalFrame frame, bool frameIsInSameLayerAsParts)
        {
            FrameHost = frameHost;
            Frame = frame;
            FrameIsInSameLayerAsParts = frameIsInSameLayerAsParts;
        }

        public FramingHost FrameHost { get; }

        public TotalFrame Frame { get; }

        public bool FrameIsInSameLayerAsParts { get; }
    }
}
