/*
 * The line a bottom profile segment's members are inserted at. Bottom plates lie on the segment's
 * profile curve and stack up along the frame's bottom-to-top direction: the bottom of the first
 * plate is the profile curve itself, the centre of the last plate a member can end on is the height
 * of the rows below it plus half its own. The calculator's offset moves the line further up.
 * Written from its callers (the frame's nogging lines, the insert lines with offsets, trimmers,
 * cripples, braces and vertical segments).
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class BottomProfileInsertLineCalculator
    {
        private readonly WallFramingManager _frameManager;

        private readonly double _offset;

        public BottomProfileInsertLineCalculator(WallFramingManager frameManager, double offset = 0)
        {
            _frameManager = frameManager;
            _offset = offset;
        }

        /// <summary>
        /// The segment's insert curve at the given line of its plates, moved up by the offset.
        /// </summary>
        public Curve GetBottomSegmentInsertCurve2(ProfileSegment segment, PlateInsertLineType lineType)
        {
            var frame = _frameManager?.Frame;
            var info = frame?.CommonWallFrameInfo;
            var up = info?.FrameV?.BottomToTop;
            if (up == null)
                return segment.ProfileCurve.GetCurve();

            var distance = _offset;
            if (lineType == PlateInsertLineType.LastConnectableBeamCenter)
            {
                var rows = System.Math.Max(1, info.BottomPlateRowCount);
                distance += info.Bottom_Plate_b * (rows - 1) + info.Bottom_Plate_b / 2;
            }

            return segment.ProfileCurve.GetCurvePushed(up, distance);
        }

        /// <summary>
        /// The height (b) of the last plate of the segment a member can end on: its top row. Without a
        /// placed member, the frame's bottom plate height when fallbackToFrameSettings, else 0.
        /// </summary>
        public static double GetLastConnectableElementFlange(TotalFrame frame, Document doc, ProfileSegment segment, bool fallbackToFrameSettings)
        {
            try
            {
                var last = segment?.GetAllBeams(doc)?.LastOrDefault();
                if (last != null)
                    return FramingBeamUtils.GetB(last);
            }
            catch
            {
            }

            return fallbackToFrameSettings ? frame?.CommonWallFrameInfo?.Bottom_Plate_b ?? 0 : 0;
        }
    }
}
