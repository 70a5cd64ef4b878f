/*
 * Why and at which end a split plate (or nogging) was split, with the settings of the frame end or automatic
 * split it came from; stored on the split member's framing beam. Written from its callers.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public class StudsSplitsPlateInfo
    {
        public SplitReasons SplitReason { get; set; }

        public bool SplitsAtStart { get; set; }

        public FrameJoinSplitData FrameEndSplitData { get; set; }

        public AutoSplitPlateData AutoPlateSplitData { get; set; }
    }
}
