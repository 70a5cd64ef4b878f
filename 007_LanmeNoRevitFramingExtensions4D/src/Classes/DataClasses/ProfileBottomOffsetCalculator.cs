/*
 * How far a vertical member (stud, trimmer, cripple) starting over a bottom profile segment stands
 * above the segment's line, along the frame's BottomToTop: the frame's bottom offset and the
 * height of the bottom plate rows the frame stacks on the line. Written from its callers.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class ProfileBottomOffsetCalculator
    {
        /// <summary>Up to the top of the last (highest) bottom plate row.</summary>
        public static double GetBottomOffset(TotalFrame frame, ProfileSegment segment)
        {
            return GetOffset(frame, segment, false);
        }

        /// <summary>Up to the outer side of the last bottom plate row: all rows but the last.</summary>
        public static double GetBottomOffsetToLastBeamExternal(TotalFrame frame, ProfileSegment segment)
        {
            return GetOffset(frame, segment, true);
        }

        private static double GetOffset(TotalFrame frame, ProfileSegment segment, bool withoutLastRow)
        {
            var info = frame?.CommonWallFrameInfo;
            if (info == null)
                return 0;
            return frame.GetBottomOffset() + ProfileTopOffsetCalculator.GetRowsHeight(frame.IsBottomRotateBySlope(segment), frame, segment,
                info.Bottom_Plate_b, info.BottomPlateRowCount, withoutLastRow);
        }
    }
}
