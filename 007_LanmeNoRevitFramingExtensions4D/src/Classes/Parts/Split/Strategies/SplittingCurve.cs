/*
 * A curve a part (sheathing) is split along, with the tag saying where it comes from ("Header",
 * "Sill", "HoriznotalSplit", "SplitOnOpeningSide", "CustomSplit", "Loop", ...), the location curve
 * of the frame member it was taken from (where there is one), whether it comes from an inner
 * profile of the part and whether it reaches the part's outer profile
 * (SplitLinesGenerator.GenerateLengthenIfIntersectsOuterProfile).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplittingCurve
    {
        public SplittingCurve(Curve splitCurve, string hasTag = "", bool isInnerSplittingCurve = false, bool intersectsOuterProfile = false, Curve segmentBeamLocationCurve = null)
        {
            SplitCurve = splitCurve;
            Tag = hasTag;
            IsInnerSplittingCurve = isInnerSplittingCurve;
            IntersectsOuterProfile = intersectsOuterProfile;
            SegmentBeamLocationCurve = segmentBeamLocationCurve;
        }

        /// <summary>A split along a frame member: the member's location curve is kept with it.</summary>
        public SplittingCurve(Curve splitCurve, Curve segmentBeamLocationCurve, string hasTag = "")
            : this(splitCurve, hasTag, false, false, segmentBeamLocationCurve)
        {
        }

        public Curve SplitCurve { get; set; }

        public string Tag { get; set; }

        public Curve SegmentBeamLocationCurve { get; set; }

        public bool IsInnerSplittingCurve { get; set; }

        public bool IntersectsOuterProfile { get; set; }

        /// <summary>A copy that can take another curve; the curves themselves are shared until replaced.</summary>
        public SplittingCurve CloneSplittingCurve() => (SplittingCurve)MemberwiseClone();
    }
}
