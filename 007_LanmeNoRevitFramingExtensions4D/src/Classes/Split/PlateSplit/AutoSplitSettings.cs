/*
 * What the automatic split of plates and noggings works with: the longest piece of timber, how far
 * a split piece is lengthened past the split, the shortest piece left, from which end of the plate
 * the split starts (0 start, 1 end) and whether noggings are split at a stud.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public class AutoSplitSettings
    {
        public AutoSplitSettings()
        {
        }

        /// <summary>
        /// The frame's tool settings; the top cover and bottom pad take their own longest timber where
        /// one is set.
        /// </summary>
        public AutoSplitSettings(ToolSettings settings, bool isTopCoverOrBottomPad)
        {
            SplitLength = (isTopCoverOrBottomPad ? settings.MaximumLengthOfTimberForTopCoverBottomPad : null) ?? settings.MaximumLegthOfTimber ?? 0;
            SplitLengthening = settings.MaximumLegthOfTimberSplitLenthen ?? 0;
            MinimalTimberLength = settings.MinimumLegthOfTimberSplit;
        }

        public double SplitLength { get; set; }

        public double SplitLengthening { get; set; }

        public double MinimalTimberLength { get; set; }

        /// <summary>0: the split runs from the plate's start point, 1: from its end point.</summary>
        public int SplitFromEndPoint { get; set; }

        public bool SplitAtStud { get; set; }
    }
}
