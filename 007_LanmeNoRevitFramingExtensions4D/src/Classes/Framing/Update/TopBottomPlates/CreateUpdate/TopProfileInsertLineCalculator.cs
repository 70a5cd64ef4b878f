/*
 * The line a top profile segment's members are inserted at. Top plates hang from the segment's
 * profile curve and stack down against the frame's bottom-to-top direction: the first plate's line
 * is the profile curve itself, the centre of the last plate a member can end on is the height of
 * the rows above it plus half its own below the curve. The calculator's offset moves the line
 * further down. Written from its callers (the frame's nogging lines and the insert lines with
 * offsets).
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class TopProfileInsertLineCalculator
    {
        private readonly WallFramingManager _frameManager;

        private readonly double _offset;

        public TopProfileInsertLineCalculator(WallFramingManager frameManager, double offset = 0)
        {
            _frameManager = frameManager;
            _offset = offset;
        }

        /// <summary>
        /// The segment's insert curve at the given line of its plates, moved down by the offset.
        /// </summary>
        public Curve GetTopInsertCurve(ProfileSegment segment, PlateInsertLineType lineType)
        {
            var info = _frameManager?.Frame?.CommonWallFrameInfo;
            var up = info?.FrameV?.BottomToTop;
            if (up == null)
                return segment.ProfileCurve.GetCurve();

            var distance = _offset;
            if (lineType == PlateInsertLineType.LastConnectableBeamCenter)
            {
                var rows = System.Math.Max(1, info.TopPlateRowCount);
                distance += info.Top_Plate_b * (rows - 1) + info.Top_Plate_b / 2;
            }

            return segment.ProfileCurve.GetCurvePushed(up.Negate(), distance);
        }
    }
}
