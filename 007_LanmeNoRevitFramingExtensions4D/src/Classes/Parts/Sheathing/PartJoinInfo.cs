/*
 * Holds the start and end geometry of one part, with the wall joins at each end, the wall and
 * layer widths, and flags for outer, first and core-layer parts. RecalculateJoinInfo re-checks
 * each end against its join's first wall and, if the part end lies far from that wall end, turns
 * the join into a T join without framing. Flip swaps the two ends so that each join stays paired
 * with its point.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing {

    public class PartJoinInfo {

        private WallJoinInfo endJoinInfo;
        private XYZ partEndPoint;

        private XYZ partStartPoint;
        private WallJoinInfo startJoinInfo;
        public bool IsFirst { get; set; } = true;

        public WallJoinInfo EndJoinInfo {
            get {
                return endJoinInfo;
            }
            set {
                endJoinInfo = value;
            }
        }

        public bool IsOuter { get; set; }

        public XYZ PartEndPoint {
            get {
                return partEndPoint;
            }
            set {
                partEndPoint = value;
            }
        }

        public XYZ PartStartPoint {
            get {
                return partStartPoint;
            }
            set {
                partStartPoint = value;
            }
        }

        public XYZ PartTopStartPoint { get; set; }
        public XYZ PartTopEndPoint { get; set; }

        public WallJoinInfo StartJoinInfo {
            get {
                return startJoinInfo;
            }
            set {
                startJoinInfo = value;
            }
        }

        public double WidthOfWall { get; set; }
        public bool IsFromCoreLayer { get; set; } = false;
        public double WidthOfLayer { get; set; }

        /// <summary>
        /// The start is checked against the wall curve's start index and the end against its end
        /// index. Either end is skipped when its join info or point is null.
        /// </summary>
        internal void RecalculateJoinInfo() {
            RecalculateJoin(StartJoinInfo, PartStartPoint, false);
            RecalculateJoin(EndJoinInfo, PartEndPoint, true);
        }

        /// <summary>
        /// Projects the part point onto a plane through the chosen wall end, using the wall normal
        /// of Wall0. It then measures the distance from the wall end along the wall direction. The
        /// shared WallJoinInfo is changed in place, and any exception is swallowed.
        /// </summary>
        private void RecalculateJoin(WallJoinInfo join, XYZ partEndPointInJoin, bool isEnd = false) {
            try {
                if (join is not null && partEndPointInJoin is not null) {
                    if (join.Wall0 is not null) {
                        var wallCurve = LanmeNo.Geometry.LocationUtils.GetLocationCurveCurve(join.Wall0);
                        var vectorOfWall = LanmeNo.Geometry.VectorUtils.GetVectorOfCurve(wallCurve);

                        LanmeNo.Revit.FramingExtensions4D.Classes.Utils.CoreConnectionInfo.GetWallStartEndPoints(join.Wall0, out int startPointIndex, out int endPointIndex);
                        XYZ startPoint = LanmeNo.Geometry.CurveUtils.GetEndPoint(wallCurve, startPointIndex);

                        if (isEnd) {
                            startPoint = LanmeNo.Geometry.CurveUtils.GetEndPoint(wallCurve, endPointIndex);
                        }

                        var projectedPoint = LanmeNo.Geometry.ProjectionUtils.PointProjectionOnPlane(LanmeNo.Geometry.PlaneUtils.NewPlane(LanmeNo.Geometry.VectorUtils.GetWallNormal(join.Wall0, false), startPoint), partEndPointInJoin);
                        var distance = LanmeNo.Geometry.PointUtils.GetDistance(startPoint, projectedPoint, vectorOfWall, 0d);

                        // For example, with WidthOfWall at 0.5 and a measured distance of 1.2, the
                        // distance exceeds 1.0. The join becomes T with ButtWithoutFraming. A
                        // distance of exactly 1.0 leaves the join as it was.
                        if (distance > WidthOfWall * 2) {
                            join.Wall0JoinType = WallJoinType.T;
                            join.ConnectionType = Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.ButtWithoutFraming;
                        }
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// The join infos and the start and end points are swapped as pairs, so a flipped part
        /// keeps each join with its own point. Exceptions are swallowed.
        /// </summary>
        internal void Flip() {
            try {
                SwapUtills.Swap(ref startJoinInfo, ref endJoinInfo);
                SwapUtills.Swap(ref partStartPoint, ref partEndPoint);
            } catch {
            }
        }
    }
}
