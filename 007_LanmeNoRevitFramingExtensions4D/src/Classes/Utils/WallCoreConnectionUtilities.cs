/*
 * How a wall's framed core meets the walls joined at its ends: finds the join at each end from the walls Revit
 * joins there (an end meeting another's end is an L corner, an end meeting another's side a T butt) and asks the
 * join (WallJoinInfo) where the core then starts and ends. Written from its callers.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class WallCoreConnectionUtilities
    {
        /// <summary>
        /// The core's start and end on the framed layer and the joins there. b is the end studs' width; a core end
        /// may only move outward (extend) on a side that allows it, and a move smaller than systemTolerance is
        /// dropped. Without a join the end is the framed layer curve's end.
        /// </summary>
        public static CoreConnectionInfo GetWallCoreStartEndPoint(Wall wall, HostObjectProfileInLayer wallProfile, TotalFrame frame, double b = 0,
            double systemTolerance = 0.0001, bool allowToExtendCoreLeft = true, bool allowToExtendCoreRight = true,
            double defaultFurringWidth = 0, bool bAllowSmallerFurringWidth = true, bool exceptionOnFailure = false)
        {
            var result = new CoreConnectionInfo();
            try
            {
                CoreConnectionInfo.GetWallStartEndPoints(wall, out int startIndex, out int endIndex);
                var layerCurve = wallProfile.GetCurrentLayerCurve(out double _, true);
                var plane = wallProfile.ProfilePlane;
                var startToEnd = wall.GetHostObjectStartToEndDirectionFraming();

                result.CoreStartInfo = GetWallJoinTypeExtendedRefactored(wall.Document, wall, null, startIndex);
                result.CoreEndInfo = GetWallJoinTypeExtendedRefactored(wall.Document, wall, null, endIndex);

                var layerStart = plane.PointProjectionOnPlane(CurveUtils.GetEndPoint(layerCurve, startIndex));
                var layerEnd = plane.PointProjectionOnPlane(CurveUtils.GetEndPoint(layerCurve, endIndex));

                result.CoreStart = GetCoreEnd(result.CoreStartInfo, wallProfile, startIndex, b, layerStart, startToEnd.Negate(),
                    systemTolerance, allowToExtendCoreLeft, out var realStart, out var startExterior, out var start90);
                result.CoreEnd = GetCoreEnd(result.CoreEndInfo, wallProfile, endIndex, b, layerEnd, startToEnd,
                    systemTolerance, allowToExtendCoreRight, out var realEnd, out var endExterior, out var end90);

                result.RealCoreStart = realStart ?? result.CoreStart;
                result.RealCoreEnd = realEnd ?? result.CoreEnd;
                result.CoreStartDistanceToConnectingWallsExterior = startExterior;
                result.CoreEndDistanceToConnectingWallsExterior = endExterior;
                result.IsCoreStart90DegreeConnection = start90;
                result.IsCoreEnd90DegreeConnection = end90;
            }
            catch
            {
                if (exceptionOnFailure) throw;
            }
            return result;
        }

        private static XYZ GetCoreEnd(WallJoinInfo joinInfo, HostObjectProfileInLayer wallProfile, int endIndex, double b, XYZ layerEnd, XYZ outward,
            double systemTolerance, bool allowToExtend, out XYZ realEnd, out WallJoinInfo.TouchingWallsConnectionInfo exterior, out bool is90Degree)
        {
            realEnd = null;
            exterior = new WallJoinInfo.TouchingWallsConnectionInfo();
            is90Degree = false;
            if (joinInfo == null) return layerEnd;

            is90Degree = WallJoinInfo.Is90DegreeConnection(joinInfo);
            var coreEnd = joinInfo.CalculateCoreToCorePoint(wallProfile, is90Degree, endIndex, out exterior, out realEnd, out double _, 0, b);
            if (coreEnd == null) return layerEnd;
            coreEnd = wallProfile.ProfilePlane.PointProjectionOnPlane(coreEnd);

            var move = (coreEnd - layerEnd).DotProduct(outward);
            if (Math.Abs(move) < systemTolerance) return layerEnd;
            if (move > 0 && !allowToExtend) return layerEnd;
            return coreEnd;
        }

        /// <summary>
        /// The join at the given end of the location curve: the first wall Revit joins there (or the given one)
        /// whose end meets this end is an L corner, the wall with the lower id running through and the other
        /// butting; a wall met on its side makes a T butt. Null at a free end.
        /// </summary>
        public static WallJoinInfo GetWallJoinTypeExtendedRefactored(Document doc, Wall wall, Wall otherWall, int endIndex)
        {
            var locationCurve = wall.GetLocationCurve();
            if (locationCurve == null) return null;
            var endPoint = locationCurve.Curve.GetEndPoint(endIndex);
            var joined = new List<Wall>();
            foreach (Element element in locationCurve.get_ElementsAtJoin(endIndex))
            {
                if (element is Wall w && w.Id != wall.Id && (otherWall == null || w.Id == otherWall.Id))
                {
                    joined.Add(w);
                }
            }

            foreach (var other in joined)
            {
                var otherCurve = other.GetLocationCurve()?.Curve;
                if (otherCurve == null) continue;
                var tolerance = Math.Max(other.Width, wall.Width);
                for (int otherEnd = 0; otherEnd < 2; otherEnd++)
                {
                    if (otherCurve.GetEndPoint(otherEnd).DistanceTo(endPoint) <= tolerance)
                    {
                        var wallRunsThrough = wall.Id.Value < other.Id.Value;
                        return new WallJoinInfo(wall, other, WallConnectionType.Standard, WallJoinType.L,
                            wallRunsThrough ? WallJoinType.L : WallJoinType.F, wallRunsThrough ? WallJoinType.F : WallJoinType.L, endIndex, otherEnd);
                    }
                }
            }

            var butted = joined.FirstOrDefault();
            if (butted == null) return null;
            var buttedCurve = butted.GetLocationCurve().Curve;
            var nearestEnd = buttedCurve.GetEndPoint(0).DistanceTo(endPoint) <= buttedCurve.GetEndPoint(1).DistanceTo(endPoint) ? 0 : 1;
            return new WallJoinInfo(wall, butted, WallConnectionType.ButtConnection, WallJoinType.T, WallJoinType.F, WallJoinType.T, endIndex, nearestEnd);
        }

        /// <summary>
        /// The end of the wall's framed layer curve at the given end of its location curve.
        /// </summary>
        public static XYZ IsWallEndIntersectableWithItself(Wall wall, int wallEnd, HostObjectProfileInLayer wallProfile)
        {
            var layerCurve = wallProfile.GetCurrentLayerCurve(out double _, true);
            return CurveUtils.GetEndPoint(layerCurve, wallEnd);
        }
    }
}
