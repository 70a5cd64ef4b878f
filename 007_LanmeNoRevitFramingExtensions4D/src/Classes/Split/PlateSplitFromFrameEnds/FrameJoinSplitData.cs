/*
 * How the plates of a frame are split at a frame end or T join: at which stud (counted from the end, 0 for none),
 * how far the split plate is shortened or lengthened by the joined host's layer, whether it is built in place,
 * and the gap left at the split. Stored with the join configuration and on the split info, and written to the
 * split plate's parameters. Written from its callers.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    public class FrameJoinSplitData
    {
        public int PlateRowNumber { get; set; }

        /// <summary>
        /// The stud (1 the end stud, 2 the next, ...) the plate is split at; 0 for no split.
        /// </summary>
        public int SplitAtStudPossition { get; set; }

        /// <summary>
        /// Split at this distance from the end instead of at a stud (0 for none).
        /// </summary>
        public double SplitWithOffsetFromEnd { get; set; }

        public Shorthen1OrLengthen2 LengthenShortenByConnectedLayer { get; set; } = Shorthen1OrLengthen2.None;

        public double Gap { get; set; }

        /// <summary>
        /// How far the split plate is lengthened (shortened when negative) at the split.
        /// </summary>
        public double LengthenDistance { get; set; }

        public bool BuildInPlace { get; set; }

        public bool HasSplitAndValidStudNumber() => SplitAtStudPossition > 0;

        public bool HasPreDefinedSplitPositionByStudNumber() => SplitAtStudPossition > 0;

        public bool HasPreDefinedSplitPositionWithOffsetFromEnd() => SplitWithOffsetFromEnd > 0;

        /// <summary>
        /// Writes the split's gap at the plate's start (or end) and whether the plate is built in place.
        /// </summary>
        public void SetToElement(Element beam, bool isStart)
        {
            if (beam == null) return;
            beam.SetParameterValue(isStart ? GLOBAL_PARAMETERS.SPLIT_GAP_START : GLOBAL_PARAMETERS.SPLIT_GAP_END, Gap);
            beam.SetParameterValue(GLOBAL_PARAMETERS.BUILD_IN_PLACE, BuildInPlace ? 1 : 0);
        }

        /// <summary>
        /// A plate split without split data: no gaps, not built in place.
        /// </summary>
        public static void SetDefaultValues(Element beam, ProfileSegment segment)
        {
            if (beam == null) return;
            beam.SetParameterValue(GLOBAL_PARAMETERS.SPLIT_GAP_START, 0.0);
            beam.SetParameterValue(GLOBAL_PARAMETERS.SPLIT_GAP_END, 0.0);
            beam.SetParameterValue(GLOBAL_PARAMETERS.BUILD_IN_PLACE, 0);
        }
    }
}
