/*
 * Extends a frame's plates over the frame it meets at a T join: where the frame of the other wall
 * split its plates for this wall (the T-join splits made for it), the frame joining its side
 * lengthens its top row of top plates (and of bottom plates) at that end by the other frame's plate
 * depth across its wall, measured along this wall. Plates can be extended only where
 * the frame has enough plate rows, and only over a frame whose plates have the same height. Written
 * from TJoinPanelSplitter(Base), TJoinPanelSplitterObsoleteFramePanels and FramingUpdater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public class TopBottomExtender
    {
        private readonly TotalFrame _frame;
        private readonly CoreConnectionInfo _connectionInfo;
        private readonly HostObjectProfileInLayer _frameHostProfile;

        public TopBottomExtender(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer frameHostProfile)
        {
            _frame = frame;
            _connectionInfo = connectionInfo;
            _frameHostProfile = frameHostProfile;
        }

        /// <summary>
        /// Lengthens the plates at each end where the frame's wall joins the side of another framed
        /// wall at a right angle.
        /// </summary>
        public void Extend()
        {
            if (_frame == null || _connectionInfo == null)
                return;
            if (_connectionInfo.IsCoreStart90DegreeConnection)
                Extend(_connectionInfo.CoreStartInfo, _connectionInfo.CoreStart);
            if (_connectionInfo.IsCoreEnd90DegreeConnection)
                Extend(_connectionInfo.CoreEndInfo, _connectionInfo.CoreEnd);
        }

        private void Extend(WallJoinInfo joinInfo, XYZ coreEndPoint)
        {
            try
            {
                if (joinInfo == null || joinInfo.ConnectionType != WallConnectionType.Joined || !joinInfo.Wall0JoinType.IsFJoin() || joinInfo.Wall1JoinType != WallJoinType.T)
                    return;
                var layer = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(joinInfo.Wall1, _frameHostProfile?.NeededLayer, null)?.GetCurrentLayer();
                if (layer == null)
                    return;
                var doc = joinInfo.Wall1.Document;
                var connectingFrame = TotalFrameUtils.GetTotalFramesFromElement(joinInfo.Wall1)?.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo, layer));
                if (connectingFrame == null)
                    return;

                var relativeAngle = AngleUtils.GetMinAngle(joinInfo.Wall0.GetLocationCurveCurve().GetVectorOfCurve(), HostObjectUtilities.GetHostObjectNormal(joinInfo.Wall1));
                if (HasSplitForJoiner(connectingFrame, joinInfo.Wall0.UniqueId, SettingsConstants.SplitTop) && ValidateForExtendingTop(_frame, connectingFrame))
                {
                    var beams = GetBeamsForExtendingTop(_frame, doc, out var lengthenEnd, coreEndPoint).FirstOrDefault()?.Item2;
                    SetLengthen(beams, lengthenEnd, PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame) / Math.Cos(relativeAngle));
                }
                if (HasSplitForJoiner(connectingFrame, joinInfo.Wall0.UniqueId, SettingsConstants.SplitBottom) && ValidateForExtendingBottom(_frame, connectingFrame))
                {
                    var beams = GetBeamsForExtendingBottom(_frame, doc, out var lengthenEnd, coreEndPoint).FirstOrDefault()?.Item2;
                    SetLengthen(beams, lengthenEnd, PlateFrameExtensionUtils.GetBottom_Plate_h(connectingFrame) / Math.Cos(relativeAngle));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Whether the frame holds a split of its top (or bottom) plates made for the joining wall.
        /// </summary>
        private static bool HasSplitForJoiner(TotalFrame frame, string joinerUid, string sideKey)
        {
            return frame?.SplitsOfFrame?.Splits?.Any(x => x != null && x.GetSetting(SettingsConstants.TJoinnerUID) == joinerUid && x.GetSetting<bool>(sideKey)) == true;
        }

        private static void SetLengthen(List<FamilyInstance> beams, string lengthenEnd, double distance)
        {
            if (beams == null || string.IsNullOrEmpty(lengthenEnd))
                return;
            foreach (var beam in beams)
                ParameterUtilsAc.SetParameterValue(beam, lengthenEnd, distance);
        }

        /// <summary>
        /// Whether the frame has at least the given count of top plate rows.
        /// </summary>
        public static bool ValidateForExtendingTop(TotalFrame frame, int neededRowCount)
        {
            return GetRowCount(frame?.GetTopPlateSegments(), frame) >= neededRowCount;
        }

        public static bool ValidateForExtendingBottom(TotalFrame frame, int neededRowCount)
        {
            return GetRowCount(frame?.GetBottomPlateSegments(false), frame) >= neededRowCount;
        }

        /// <summary>
        /// Whether the frame's top plates can pass over the connecting frame's: both have top plates
        /// of the same height.
        /// </summary>
        public static bool ValidateForExtendingTop(TotalFrame frame, TotalFrame connectingFrame)
        {
            return ValidateForExtendingTop(frame, 1) && ValidateForExtendingTop(connectingFrame, 1)
                && frame.CommonWallFrameInfo.Top_Plate_b.IsDoublesEqual(connectingFrame.CommonWallFrameInfo.Top_Plate_b);
        }

        public static bool ValidateForExtendingBottom(TotalFrame frame, TotalFrame connectingFrame)
        {
            return ValidateForExtendingBottom(frame, 1) && ValidateForExtendingBottom(connectingFrame, 1)
                && frame.CommonWallFrameInfo.Bottom_Plate_b.IsDoublesEqual(connectingFrame.CommonWallFrameInfo.Bottom_Plate_b);
        }

        /// <summary>
        /// Both frames have the given count of top plate rows, and the same count and height of them.
        /// </summary>
        public static bool ValidateForExtendingTopCountAndHeight(TotalFrame tFrame, TotalFrame tButtFrame, int neededRowCount)
        {
            return ValidateForExtendingTop(tFrame, neededRowCount) && ValidateForExtendingTop(tButtFrame, neededRowCount)
                && GetRowCount(tFrame.GetTopPlateSegments(), tFrame) == GetRowCount(tButtFrame.GetTopPlateSegments(), tButtFrame)
                && ValidateForExtendingTop(tFrame, tButtFrame);
        }

        public static bool ValidateForExtendingBottomCountAndHeight(TotalFrame tFrame, TotalFrame tButtFrame, int neededRowCount)
        {
            return ValidateForExtendingBottom(tFrame, neededRowCount) && ValidateForExtendingBottom(tButtFrame, neededRowCount)
                && GetRowCount(tFrame.GetBottomPlateSegments(false), tFrame) == GetRowCount(tButtFrame.GetBottomPlateSegments(false), tButtFrame)
                && ValidateForExtendingBottom(tFrame, tButtFrame);
        }

        /// <summary>
        /// The top row of top plates of each top plate segment, nearest to the core end point first,
        /// with the name of the lengthening parameter of the plates' end at that point.
        /// </summary>
        public static List<Tuple<ProfileSegment, List<FamilyInstance>>> GetBeamsForExtendingTop(TotalFrame frame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            return GetBeamsForExtending(frame.GetTopPlateSegments(), doc, out lengthenEnd, coreEndPoint);
        }

        public static List<Tuple<ProfileSegment, List<FamilyInstance>>> GetBeamsForExtendingBottom(TotalFrame frame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            return GetBeamsForExtending(frame.GetBottomPlateSegments(false), doc, out lengthenEnd, coreEndPoint);
        }

        private static List<Tuple<ProfileSegment, List<FamilyInstance>>> GetBeamsForExtending(List<ProfileSegment> segments, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            lengthenEnd = string.Empty;
            var result = new List<Tuple<ProfileSegment, List<FamilyInstance>>>();
            if (segments == null || coreEndPoint == null)
                return result;

            var ordered = segments.Where(x => x?.ProfileCurve?.Curve != null)
                .Select(x => new { Segment = x, Start = DistanceOnPlan(x.ProfileCurve.GetStartPoint(), coreEndPoint), End = DistanceOnPlan(x.ProfileCurve.GetEndPoint(), coreEndPoint) })
                .OrderBy(x => Math.Min(x.Start, x.End)).ToList();
            foreach (var item in ordered)
            {
                var row = item.Segment.GetAllBeams(doc).Take(1).ToList();
                if (!row.Any())
                    continue;
                if (result.Count == 0)
                    lengthenEnd = item.Start <= item.End ? GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName() : GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName();
                result.Add(Tuple.Create(item.Segment, row));
            }
            return result;
        }

        private static double DistanceOnPlan(XYZ point, XYZ other)
        {
            return point == null ? double.MaxValue : new XYZ(point.X - other.X, point.Y - other.Y, 0).GetLength();
        }

        private static int GetRowCount(List<ProfileSegment> segments, TotalFrame frame)
        {
            if (segments == null || frame == null || !segments.Any())
                return 0;
            return segments.Max(x => PlateFrameExtensionUtils.GetTopPlateCount(frame, x));
        }
    }
}
