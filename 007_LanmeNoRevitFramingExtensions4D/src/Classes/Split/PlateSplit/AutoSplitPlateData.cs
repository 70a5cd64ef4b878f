/*
 * How the two pieces at an automatic plate split are lengthened: which end of the piece and by how
 * much. It is kept on the split (SegmentSplitInfo.GetSplitLengtheningData); the piece on the other
 * side of the split takes it reversed.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public partial class AutoSplitPlateData
    {
        public LengthenEndType LengthenEnds { get; set; }

        public double LengthenStart { get; set; }

        public double LengthenEnd { get; set; }

        /// <summary>The same lengthening seen from the other piece: start and end swap.</summary>
        public AutoSplitPlateData GetReversed()
        {
            return new AutoSplitPlateData
            {
                LengthenEnds = LengthenEnds == LengthenEndType.Start ? LengthenEndType.End : LengthenEnds == LengthenEndType.End ? LengthenEndType.Start : LengthenEnds,
                LengthenStart = LengthenEnd,
                LengthenEnd = LengthenStart
            };
        }
    }
}
