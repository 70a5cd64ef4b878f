/*
 * Where a wall's framed core starts and ends (on the framed layer's plane) and how the wall joins other walls
 * there. Start and end follow the frame's start-to-end direction, not the location curve's. Written from its
 * callers; WallCoreConnectionUtilities fills it.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public class CoreConnectionInfo
    {
        /// <summary>
        /// The core's start, moved as the join at the start asks (to the other core's centre, its exterior, ...).
        /// </summary>
        public XYZ CoreStart { get; set; }

        public XYZ CoreEnd { get; set; }

        /// <summary>
        /// Where the core's centre line meets the joining wall at the start, before any move.
        /// </summary>
        public XYZ RealCoreStart { get; set; }

        public XYZ RealCoreEnd { get; set; }

        /// <summary>
        /// The join at the start; null at a free end.
        /// </summary>
        public WallJoinInfo CoreStartInfo { get; set; }

        public WallJoinInfo CoreEndInfo { get; set; }

        public bool IsCoreStart90DegreeConnection { get; set; }

        public bool IsCoreEnd90DegreeConnection { get; set; }

        public WallJoinInfo.TouchingWallsConnectionInfo CoreStartDistanceToConnectingWallsExterior { get; set; } = new WallJoinInfo.TouchingWallsConnectionInfo();

        public WallJoinInfo.TouchingWallsConnectionInfo CoreEndDistanceToConnectingWallsExterior { get; set; } = new WallJoinInfo.TouchingWallsConnectionInfo();

        public WallJoinInfo GetJoinInfoOnSide(FrameSide side) => side == FrameSide.Right ? CoreEndInfo : CoreStartInfo;

        public WallJoinInfo.TouchingWallsConnectionInfo GetJoinInfoTouchingWalls(FrameSide side) =>
            side == FrameSide.Right ? CoreEndDistanceToConnectingWallsExterior : CoreStartDistanceToConnectingWallsExterior;

        /// <summary>
        /// The location curve's end indexes at which the wall's frame starts and ends: 0 and 1 when the curve runs
        /// the frame's way, else 1 and 0.
        /// </summary>
        public static void GetWallStartEndPoints(Wall wall, out int startPointIndex, out int endPointIndex)
        {
            var runsFrameWay = VectorUtils.IsVectorsEqual(wall.GetHostObjectStartToEndDirectionFraming(),
                LocationUtils.GetVectorOfElementLocationCurve(wall));
            startPointIndex = runsFrameWay ? 0 : 1;
            endPointIndex = runsFrameWay ? 1 : 0;
        }
    }
}
