/*
 * How far a vertical member (stud, trimmer, cripple) ending under a top profile segment stops
 * below the segment's line, along the frame's BottomToTop: the frame's top offset and the height
 * of the top plate rows the frame stacks under the line (converted by the segment's pitch as the
 * plates are placed when they are not rotated by the slope). Written from its callers.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class ProfileTopOffsetCalculator
    {
        /// <summary>Down to the underside of the last (lowest) top plate row.</summary>
        public static double GetTopOffset(TotalFrame frame, ProfileSegment segment)
        {
            return GetOffset(frame, segment, false);
        }

        /// <summary>Down to the outer side of the last top plate row: all rows but the last.</summary>
        public static double GetTopOffsetoLastBeamExternal(TotalFrame frame, ProfileSegment segment)
        {
            return GetOffset(frame, segment, true);
        }

        private static double GetOffset(TotalFrame frame, ProfileSegment segment, bool withoutLastRow)
        {
            var info = frame?.CommonWallFrameInfo;
            if (info == null)
                return 0;
            return frame.GetTopOffset() + GetRowsHeight(frame.IsTopRotateBySlope(segment), frame, segment,
                info.Top_Plate_b, info.TopPlateRowCount, withoutLastRow);
        }

        /// <summary>The height of the plate rows along BottomToTop, the last row left out when withoutLastRow.</summary>
        internal static double GetRowsHeight(bool rotateBySlope, TotalFrame frame, ProfileSegment segment, double plateB, int rowCount, bool withoutLastRow)
        {
            var rows = withoutLastRow ? rowCount - 1 : rowCount;
            if (rows <= 0)
                return 0;
            return BeamCreator.RecalculateBIfNotRotateBySlope(rotateBySlope, frame.CommonWallFrameInfo.FrameV, segment, plateB * rows);
        }
    }
}
