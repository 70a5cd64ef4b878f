/*
 * Static extension and helper methods over Revit XYZ points: tolerance-based equality,
 * component-wise box corners, midpoints and means, nearest and farthest searches, and orderings
 * along directions. They also measure distances straight, flattened to XY, signed, or along a
 * vector. Many methods wrap their work in try/catch and return null, 0, false, -1 or a
 * caller-supplied default when anything throws, so a failure looks like an empty or neutral
 * result. IsTwoPointsEqual, EqualsXYZ and GetMostDistantTwoPoints all compare through
 * IsTwoPointsEqualByDoubleComparison. The vector form of GetDistance backs IsPointsEqualInVector,
 * GetDimensionInVector and GetClosestPointAnyDirection. Some helpers, such as
 * GetMostDistantPointInVector, SortPointsInDirection and GetLocationPointMiddlePointOnBottom,
 * reorder the caller's list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using Curve = Autodesk.Revit.DB.Curve;

namespace LanmeNo.Geometry
{
    public static class PointUtils
    {
        /// <summary>
        /// Equality with the default 0.0001 tolerance; it delegates unchanged, so two nulls count
        /// as equal here.
        /// </summary>
        public static bool IsTwoPointsEqual(this XYZ p1, XYZ p2)
        {
            return IsTwoPointsEqualByDoubleComparison(p1, p2);
        }

        /// <summary>
        /// Each coordinate is compared on its own through DoubleUtilities.IsDoublesEqual, so the
        /// test is per axis rather than on the straight-line distance. Two nulls are equal; exactly
        /// one null is not.
        /// </summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ p1, XYZ p2, double treshold = 0.0001)
        {
            if (p1 == null && p2 == null) return true;

            if (p1 != null && p2 != null
                            && DoubleUtilities.IsDoublesEqual(p1.X, p2.X, treshold)
                            && DoubleUtilities.IsDoublesEqual(p1.Y, p2.Y, treshold)
                            && DoubleUtilities.IsDoublesEqual(p1.Z, p2.Z, treshold)) return true;
            return false;
        }

        /// <summary>
        /// Component-wise minimum, giving the low corner of the box spanning both points: (1,5,2)
        /// and (3,0,4) give (1,0,2). A null argument throws inside the try and yields null.
        /// </summary>
        public static XYZ GetXYZMin(this XYZ p1, XYZ p2) 
        {
            try
            {
                return new XYZ(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Min(p1.Z, p2.Z));
            }
            catch{}
            return null;
        }

        /// <summary>
        /// High-corner counterpart of GetXYZMin: (1,5,2) and (3,0,4) give (3,5,4). A null argument
        /// also yields null.
        /// </summary>
        public static XYZ GetXYZMax(this XYZ p1, XYZ p2)
        {
            try
            {
                return new XYZ(Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y), Math.Max(p1.Z, p2.Z));
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Builds a new XYZ from the three coordinates; there is no null guard, so a null argument
        /// throws.
        /// </summary>
        public static XYZ CloneXYZ(this XYZ xYZ)
        {
            return new XYZ(xYZ.X, xYZ.Y, xYZ.Z);
        }

        /// <summary>
        /// Averages the two points. Unlike GetMiddlePoint, a null argument returns the origin
        /// rather than null, so a caller cannot tell a missing input from a real midpoint at
        /// (0,0,0).
        /// </summary>
        public static XYZ GetLineMiddle(XYZ startPoint, XYZ endPoint)
        {
            var result = new XYZ(0, 0, 0);
            if (startPoint != null && endPoint != null)
            {
                result = (startPoint + endPoint)/2;
            }

            return result;
        }

        /// <summary>
        /// Walks half the separation along the unit direction from point1, which lands on the plain
        /// average: (0,0,0) and (4,0,0) give distance 4, direction X, and result (2,0,0). Any
        /// exception returns null.
        /// </summary>
        public static XYZ GetMiddlePoint(XYZ point1, XYZ point2)
        {
            try
            {
            
                var pointsDistance = point1.DistanceTo(point2);
                
                var projVec = (point2 - point1).Normalize();
                return point1 + projVec * pointsDistance / 2;
            }
            catch (Exception)
            {
                
                
            }
            return null;
        }

        /// <summary>
        /// Finds the farthest pair to fix a direction, builds an unbound line along it, and
        /// requires every point to pass CurveUtils.IsPointOnCurve. Returns false for fewer than two
        /// points, when no farthest pair is found or its points are at zero distance, when any
        /// point is off the line, or when anything throws.
        /// </summary>
        public static bool ArePointsOnOneLine(Document document, XYZ[] points)
        {
            try
            {
                if (points.Length < 2) return false;
                var mostDistantTwoPoints = points.GetMostDistantTwoPoints();
                if (mostDistantTwoPoints != null && mostDistantTwoPoints.Count == 2 &&
                    !DoubleUtilities.IsDoublesEqual(mostDistantTwoPoints[0].DistanceTo(mostDistantTwoPoints[1]), 0.0))
                {
                    var dirVec = VectorUtils.GetVector(mostDistantTwoPoints[0], mostDistantTwoPoints[1]);
                    // The line passes through points[0] rather than through the farthest pair.
                    // That point is one of the inputs itself, so it must lie on the line anyway
                    // for the result to be true.
                    var line = LineUtils.NewLineUnbound(points[0], dirVec);
                    foreach (var p in points)
                    {
                        if (!CurveUtils.IsPointOnCurve(line, p)) return false;
                    }

                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Removes duplicates with XYZEqualityComparer; Distinct keeps the first of each group in
        /// input order. Null input gives an empty list, and an exception also leaves the empty
        /// list.
        /// </summary>
        public static List<XYZ> GetDistinctPoints(IEnumerable<XYZ> allPoints)
        {
            var result = new List<XYZ>();
            try
            {
                result = allPoints?.Distinct(new XYZEqualityComparer()).ToList() ?? new List<XYZ>();
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Same per-coordinate test as IsTwoPointsEqualByDoubleComparison, except that two nulls
        /// give false here instead of true.
        /// </summary>
        public static bool EqualsXYZ(this XYZ p1, XYZ p2)
        {
            try
            {
                if (p1 != null && p2 != null)
                {
                    return IsTwoPointsEqualByDoubleComparison(p1, p2);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns whichever end of c1 lies farther from commonPoint. On a tie the start (index 0)
        /// wins, because the end replaces it only when strictly farther. Null or failing input
        /// gives null.
        /// </summary>
        public static XYZ GetMostDistantPoint(Curve c1, XYZ commonPoint)
        {
            try
            {
                var mostDistantPoint1 = CurveUtils.GetEndPoint(c1, 0);
                var dist = commonPoint.DistanceTo(CurveUtils.GetEndPoint(c1, 0));
                if(commonPoint.DistanceTo(CurveUtils.GetEndPoint(c1, 1)) > dist) mostDistantPoint1 = CurveUtils.GetEndPoint(c1, 1);
                return mostDistantPoint1;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the end of c1 nearer commonPoint; equal distances keep the start, since the end
        /// is chosen only when strictly closer. Null on any exception.
        /// </summary>
        public static XYZ GetNearestPoint(Curve c1, XYZ commonPoint)
        {
            try
            {
                var mostDistantPoint1 = CurveUtils.GetEndPoint(c1, 0);
                var dist1 = commonPoint.DistanceTo(CurveUtils.GetEndPoint(c1, 0));
                var dist2 = commonPoint.DistanceTo(CurveUtils.GetEndPoint(c1, 1));
                if (dist1 > dist2) mostDistantPoint1 = CurveUtils.GetEndPoint(c1, 1);
                return mostDistantPoint1;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Orders candidates by distance to point and takes the first. OrderBy is stable, so among
        /// equally near candidates the earliest in the sequence wins. Empty input gives null, and
        /// so does a failure caught below.
        /// </summary>
        public static XYZ GetNearestPoint(this XYZ point, IEnumerable<XYZ> points)
        {
            try
            {
                return (from item in points select new {item, dist = point.DistanceTo(item)} into g orderby g.dist select g.item).FirstOrDefault();
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads each element's location curve and casts it to Line. A location that is not a line
        /// becomes null before LineUtils.GetCommonPoint is called. Any exception yields null.
        /// </summary>
        public static XYZ GetCommonPoint(Element element1, Element element2)
        {
            try
            {
                var line1 = LocationUtils.GetLocationCurveCurve(element1) as Line;
                var line2 = LocationUtils.GetLocationCurveCurve(element2) as Line;
                return LineUtils.GetCommonPoint(line1, line2);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Farthest counterpart of GetNearestPoint: it orders descending by distance to point and
        /// returns the first, so ties keep the earliest item. The list itself is not reordered.
        /// </summary>
        public static XYZ GetMostDistantPoint(this List<XYZ> points, XYZ point)
        {
            try
            {
                return (from item in points
                        select new
                        {
                            item,
                            dist = point.DistanceTo(item)
                        } into g
                        orderby g.dist descending
                        select g.item).FirstOrDefault();
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Sorts the caller's list in place with XYZ_ByDirectionComparer and returns the last
        /// element, so the list order changes as a side effect. An empty list gives null.
        /// </summary>
        public static XYZ GetMostDistantPointInVector(this List<XYZ> points, XYZ vector)
        {
            try
            {
                points.Sort(new XYZ_ByDirectionComparer(vector));
                return points.LastOrDefault();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns a new point with the same X and Y and the given Z. A null p is returned as it
        /// is, that is, null.
        /// </summary>
        public static XYZ GetXYZWithZ(this XYZ p, double z)
        {
            if (p != null)
            {
                try
                {
                    return new XYZ(p.X, p.Y, z);
                }
                catch
                {
                }
            }

            return p;
        }

        /// <summary>
        /// Non-extension form with Z defaulting to 0, which flattens a point onto the XY plane.
        /// </summary>
        public static XYZ GetPointWithZ(XYZ p, double z = 0)
        {
            return GetXYZWithZ(p, z);
        }

        /// <summary>
        /// Decides whether point lies within the extent of boundLine by comparing two projections:
        /// one onto the bound line, one onto an unbound line through its start in the same
        /// direction. Unbound input lines are rejected up front.
        /// </summary>
        public static bool IsPointInBoundLimits(this XYZ point, Line boundLine)
        {
            if (!boundLine.IsBound) return false;
            
            var normalizedDir = (LineUtils.GetEndPoint(boundLine, 1) - LineUtils.GetEndPoint(boundLine, 0)).Normalize();

            
            var infinityParralelLine =
                LineUtils.NewLineUnbound(LineUtils.GetEndPoint(boundLine, 0), normalizedDir);

            var p1 = ProjectionUtils.GetPointProjected(boundLine, point);
            if(p1 != null)
            {
                var p2 = ProjectionUtils.GetPointProjected(infinityParralelLine, point);
                if (p2 != null)
                {
                    // The point counts as inside when the gap to the bound projection exceeds the
                    // gap to the unbound projection by less than 0.000001. For dist2 = 2 and dist1
                    // = 2 the sum is 0.000001 > 0, giving true; for dist1 = 3 the sum is negative,
                    // giving false. A null projection gives false.
                    var dist1 = p1.DistanceTo(point);
                    var dist2 = p2.DistanceTo(point);
                    //add coefficient of tolerance to avoid small crossings points
                    if ((dist2 - dist1) + 0.000001 > 0) return true;
                }
            }

            return false;
        }
        
        

        /// <summary>
        /// Orders ascending by Z and returns the first, so the earliest of several equally low
        /// points wins. An empty list gives null, as does a failure.
        /// </summary>
        public static XYZ GetLowestPoint(List<XYZ> points)
        {
            try
            {
                return (from item in points
                    select new
                    {
                        item,
                        z = item.Z
                    } into g
                    orderby g.z
                    select g.item).FirstOrDefault();
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Straight 3D distance, or defaultValue when either point is null or the call throws. With
        /// the default of 0, a missing point looks like two coincident points.
        /// </summary>
        public static double GetDistance(this XYZ p1, XYZ p2, double defaultValue = 0)
        {
            try
            {
                if (p1 != null && p2 != null) return p1.DistanceTo(p2);
            }
            catch (Exception)
            {
            }
            return defaultValue;
        }

        /// <summary>
        /// Unsigned 3D distance, negated when VectorUtils.IsVectorPointingToSide reports that the
        /// vector from VectorUtils.GetVector(p1, p2) is not on the positiveVec side. The magnitude
        /// is the full distance, not its component along positiveVec. Returns 0 on any exception.
        /// </summary>
        public static double GetDistanceWithSign(this XYZ p1, XYZ p2, XYZ positiveVec)
        {
            try
            {
                double distance = p1.DistanceTo(p2);
                var isVectorPositive = VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(p1, p2), positiveVec);
                if (!isVectorPositive) distance = -distance;

                return distance;
            }
            catch (Exception)
            {
            }

            return 0;
        }
        
        /// <summary>
        /// Scales the straight distance by the dot product of positiveVec and the vector from
        /// VectorUtils.GetVector(p1, p2). When both vectors have unit length this is the signed
        /// length along positiveVec: p1 (0,0,0), p2 (3,4,0) and positiveVec X give 5 × 0.6 = 3.
        /// Returns 0 on exception.
        /// </summary>
        public static double GetDistanceInVerctorWithSign(this XYZ p1, XYZ p2, XYZ positiveVec)
        {
            try
            {
                double distance = p1.DistanceTo(p2);
                var testVec = VectorUtils.GetVector(p1, p2);
                var dotProduct = positiveVec.DotProduct(testVec);
                
                return distance * dotProduct;
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// The third argument is an XYZ, so this calls the vector overload of GetDistance, where
        /// only separation along vector counts: (0,0,0) and (0,5,0) are equal for vector X. Null
        /// points make that overload return 0, so they also count as equal.
        /// </summary>
        public static bool IsPointsEqualInVector(XYZ point, XYZ point2, XYZ vector)
        {
            return DoubleUtilities.IsZero(PointUtils.GetDistance(point, point2, vector));
        }

        /// <summary>
        /// Projects point onto the plane, measures the gap, and scales it by the dot product of the
        /// plane normal with the projection-to-point vector. With unit vectors, points on the
        /// normal's side come out positive and points on the other side negative. Returns 0 on
        /// exception, the same value as a point lying on the plane.
        /// </summary>
        public static double GetDistanceToPlaneWithSign(this Plane plane, XYZ point)
        {
            try
            {
                var pointOnPlane = ProjectionUtils.PointProjectionOnPlane(plane, point);
                var irregularPoint = point;
                var planeNormal = plane.Normal;
                var dist = pointOnPlane.DistanceTo(irregularPoint);
                var irregularDirectionVector = VectorUtils.GetVector(pointOnPlane, irregularPoint);
                var irregularRatio = planeNormal.DotProduct(irregularDirectionVector);
                dist = dist*irregularRatio;
                return dist;
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// Projects both points onto an unbound line through the origin along vec and measures
        /// between the projections, giving the unsigned separation along vec. For example, (1,2,3)
        /// and (4,6,3) with vec X give 3. Null points or a failure return defaultValue.
        /// </summary>
        public static double GetDistance(this XYZ p1, XYZ p2, XYZ vec, double defaultValue = 0)
        {
            try
            {
                if (p1 != null && p2 != null)
                {
                    var vecLine = LineUtils.NewLineUnbound(XYZ.Zero, vec);
                    var p1Proj = ProjectionUtils.GetPointProjected(vecLine, p1);
                    var p2Proj = ProjectionUtils.GetPointProjected(vecLine, p2);
                    return p1Proj.DistanceTo(p2Proj);
                }
            }
            catch (Exception)
            {
            }

            return defaultValue;
        }

        /// <summary>
        /// Divides by the cosine of the smaller angle from AngleUtils.GetMinAngle, turning a length
        /// along srcVector into the longer length along destVector: 3 at a cosine of 0.5 becomes 6.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVector(this double distance, XYZ srcVector, XYZ destVector)
        {
            double angle = AngleUtils.GetMinAngle(srcVector, destVector);
            return distance / angle.SafeCos();
        }

        /// <summary>
        /// Inverse of the previous conversion: it multiplies by the cosine instead, so 6 at a
        /// cosine of 0.5 becomes 3.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(this double distance,
            XYZ srcVector, XYZ destVector)
        {
            double angle = AngleUtils.GetMinAngle(srcVector, destVector);
            return distance * angle.SafeCos();
        }

        /// <summary>
        /// Multiplies by the tangent of the angle between srcVector and slopeBetween, so 2 at an
        /// angle whose tangent is 0.5 becomes 1.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(this double distance,
            XYZ srcVector, XYZ slopeBetween)
        {
            double angle = AngleUtils.GetMinAngle(srcVector, slopeBetween);
            return distance*angle.SafeTan();
        }

        /// <summary>
        /// Horizontal distance after setting both Z values to 0: (0,0,5) and (3,4,-2) give 5. Null
        /// input or a failure returns 0.
        /// </summary>
        public static double Get2DDistance(this XYZ p0, XYZ p1)
        {
            try
            {
                if (p0 != null && p1 != null) return GetXYZWithZ(p0, 0).DistanceTo(GetXYZWithZ(p1, 0));
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// Projects the point onto the face through ProjectionUtils and accepts it when the
        /// projection matches the point within treshold via ArePointsEqual. No projection means
        /// false.
        /// </summary>
        public static bool IsPointOnFace(this Face face, XYZ point, double treshold = 0.0001)
        {
            var p = ProjectionUtils.GetPointProjected(face, point);
            if (p != null)
            {
                if (p.ArePointsEqual(point, treshold)) return true;
            }

            return false;
        }

        /// <summary>
        /// Same projection test as IsPointOnFace, but the match uses the per-coordinate
        /// IsTwoPointsEqualByDoubleComparison.
        /// </summary>
        public static bool IsPointOnFaceByPointDoubleCompare(Face face, XYZ point, double treshold = 0.0001)
        {
            var p = ProjectionUtils.GetPointProjected(face, point);
            if (p != null)
            {
                if (IsTwoPointsEqualByDoubleComparison(p, point, treshold)) return true;
            }

            return false;
        }

        /// <summary>
        /// Samples curveMain at pointCount + 1 normalized parameters from 0 to 1 and returns the
        /// first sample lying within 0.001 of its projection onto curveSecond. With pointCount = 4
        /// the parameters are 0, 0.25, 0.5, 0.75 and 1, so a crossing between samples is not found.
        /// Returns null when no sample qualifies or anything throws.
        /// </summary>
        public static XYZ GetCommonPointFirst(Curve curveMain, Curve curveSecond, int pointCount)
        {
            try
            {
                var step = 1.0/pointCount;
                for (int i = 0; i <= pointCount; i++)
                {
                    var evalPoint = step * i;
                    var point = curveMain.Evaluate(evalPoint, true);
                    var proj = ProjectionUtils.GetPointProjected(curveSecond, point);
                    if (point.DistanceTo(proj) < 0.001)
                    {
                        return point;
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Linear scan for the highest Z; the strict comparison keeps the first of several equally
        /// high points. An empty list gives null, and an exception returns whatever point was found
        /// before it.
        /// </summary>
        public static XYZ GetTopPoint(List<XYZ> oPoints)
        {
            XYZ topPoint = null;
            try
            {
                foreach (var item in oPoints)
                {
                    if (topPoint != null)
                    {
                        if (topPoint.Z < item.Z)
                        {
                            topPoint = item;
                        }
                    }
                    else
                    {
                        topPoint = item;
                    }
                }
            }
            catch (Exception)
            {
            }

            return topPoint;
        }

        /// <summary>
        /// Returns the higher end of the curve; when both ends share a Z, the end point (index 1)
        /// is returned.
        /// </summary>
        public static XYZ GetTopPoint(Curve curve)
        {
            try
            {
                var start = CurveUtils.GetEndPoint(curve, 0);
                var end = CurveUtils.GetEndPoint(curve, 1);
                if (start.Z > end.Z) return start;
                return end;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Low corner of the axis-aligned box around the array, with each coordinate minimized
        /// independently, so the result need not be one of the inputs. Empty or null arrays and
        /// null items end in null.
        /// </summary>
        public static XYZ GetXYZMinFromMany(this XYZ[] points)
        {
            try
            {
                return new XYZ(points.Min(x => x.X), points.Min(x => x.Y), points.Min(x => x.Z));
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// High-corner counterpart of the array minimum, with the same null results.
        /// </summary>
        public static XYZ GetXYZMaxFromMany(this XYZ[] points)
        {
            try
            {
                return new XYZ(points.Max(x => x.X), points.Max(x => x.Y), points.Max(x => x.Z));
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// List overload of GetXYZMinFromMany with the same behavior.
        /// </summary>
        public static XYZ GetXYZMinFromMany(this List<XYZ> points)
        {
            try
            {
                return new XYZ(points.Min(x => x.X), points.Min(x => x.Y), points.Min(x => x.Z));
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// List overload of GetXYZMaxFromMany with the same behavior.
        /// </summary>
        public static XYZ GetXYZMaxFromMany(this List<XYZ> points)
        {
            try
            {
                return new XYZ(points.Max(x => x.X), points.Max(x => x.Y), points.Max(x => x.Z));
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Moves point by dist times vec. Since vec is not normalized, its length scales the move:
        /// (1,1,1) with dist 2 and vec (0,0,1) gives (1,1,3). A null point or vec gives null.
        /// </summary>
        public static XYZ OffsetPoint(this XYZ point, double dist, XYZ vec)
        {
            XYZ p = null;

            try
            {
                if (point != null && vec != null)
                {
                    p = (dist * vec) + point;
                }
            }
            catch
            {
            }

            return p;
        }

        /// <summary>
        /// For each point to remove, deletes every entry of points that matches within Revit's
        /// default IsAlmostEqualTo tolerance, so near-duplicates go too. The list is changed in
        /// place.
        /// </summary>
        public static void RemoveFromList(ref List<XYZ> points, List<XYZ> pointsToRemove)
        {
            foreach (var pToRemove in pointsToRemove)
            {
                points.RemoveAll(x => x.IsAlmostEqualTo(pToRemove));
            }
        }
        
        /// <summary>
        /// Sums the non-null points and divides by their count, so null entries are skipped rather
        /// than counted as the origin. A list for which IsNullOrEmptyIList holds gives null, and
        /// any exception resets the result to null.
        /// </summary>
        public static XYZ GetMeanPoint(List<XYZ> points)
        {
            XYZ meanPoint = null;
            try
            {
                if (!points.IsNullOrEmptyIList())
                {
                    int pointsCount = 0;
                    meanPoint = new XYZ();
                    foreach (var xyz in points)
                    {
                        if (xyz != null)
                        {
                            pointsCount++;
                            meanPoint += xyz;
                        }

                    }

                    meanPoint /= Convert.ToDouble(pointsCount);
                }

            }
            catch
            {
                meanPoint = null;
            }

            return meanPoint;
        }

        /// <summary>
        /// Drops null candidates, orders the rest by distance to point and takes the first. If
        /// every candidate is null, First throws and the catch returns null. A null point or array
        /// also gives null.
        /// </summary>
        public static XYZ GetClossetPointTo(XYZ point, params XYZ[] getClossestFrom)
        {
            try
            {
                if (point != null && getClossestFrom != null)
                {
                    var filteredList = getClossestFrom.ToList();
                    filteredList.RemoveAll(x => x == null);
                    return filteredList.OrderBy(x => x.DistanceTo(point)).First();
                }
            }
            catch{}

            return null;
        }

        /// <summary>
        /// Returns 0 or 1 for the curve end nearer point, with 0 on a tie. It returns -1 for a null
        /// argument, an unbound curve or a failure, so callers must check before indexing.
        /// </summary>
        public static int GetCurveEndIndexCloserToPoint(this Curve curve, XYZ point)
        {
            try
            {
                if (curve != null && point != null && curve.IsBound)
                {
                    int idx = 0;
                    if (GetDistance(CurveUtils.GetEndPoint(curve, 0), point, 0) > GetDistance(CurveUtils.GetEndPoint(curve, 1), point, 0)) idx = 1;

                    return idx;
                }
            }
            catch
            {
            }

            return -1;
        }

        /// <summary>
        /// Sorts a copy, leaving the caller's order intact, and returns the first element; a
        /// single-element list returns that element unsorted. The comparer depends on how many
        /// directions are given. Passing thirdDir selects the triple comparer even when
        /// secondaryDir is null.
        /// </summary>
        public static XYZ FindPoint(this List<XYZ> points, XYZ primaryDir, XYZ secondaryDir = null, XYZ thirdDir = null)
        {
            if (points.IsNullOrEmptyIList()) return null;
            if (points.Count == 1) return points[0];
            var items = points.Select(x => x).ToList();
            IComparer<XYZ> comparer = new XYZ_ByDirectionComparer(primaryDir);
            if (secondaryDir != null)
            {
                comparer = new XYZ_ByMultipleDirectionComparer(primaryDir, secondaryDir); 
                
            }

            if (thirdDir != null)
            {
                comparer = new XYZ_ByTripleDirectionComparer(primaryDir, secondaryDir, thirdDir);
            }

            items.Sort(comparer);
            return items.FirstOrDefault();
        }

        /// <summary>
        /// Sorts the given list in place and returns the same instance, not a copy.
        /// </summary>
        public static List<XYZ> SortPointsInDirection(this List<XYZ> points, XYZ dir)
        {
            var comparer = new XYZ_ByDirectionComparer(dir);
            points.Sort(comparer);

            return points;
        }

        /// <summary>
        /// In-place sort with XYZ_ByMultipleDirectionComparer, returning the same list instance.
        /// </summary>
        public static List<XYZ> SortPointsByMultipleDirections(List<XYZ> points, XYZ primaryDir, XYZ secondaryDir)
        {
            var comparer = new XYZ_ByMultipleDirectionComparer(primaryDir, secondaryDir);
            points.Sort(comparer);

            return points;
        }

        /// <summary>
        /// Orders points by the angle, in degrees on the plane with the given normal, from each
        /// point's direction off the centroid to dir. A point lying in the dir direction from the
        /// centroid gets 0 and comes first. AngleOnPlaneTo yields values from 0 up to 2π, so the
        /// keys run from 0 to under 360.
        /// </summary>
        public static List<XYZ> OrderPointsByCentroid(this List<XYZ> points, XYZ normal, XYZ dir)
        {
            var centroid = PointUtils.GetMeanPoint(points);
            List<KeyValuePair<double, XYZ>> dd = new List<KeyValuePair<double, XYZ>>();
            var startDir = dir;
            foreach (var item in points)
            {
                var ageToCentroir = (item - centroid).Normalize().AngleOnPlaneTo(startDir, normal) * (180/Math.PI);
                
                dd.Add(new KeyValuePair<double, XYZ>(ageToCentroir, item));
            }

            return dd.OrderBy(kv => kv.Key).Select(kv => kv.Value).ToList();
            
        }

        /// <summary>
        /// Returns a new list of translated points and leaves the input unchanged: (2,0,0) moved by
        /// (0,1,0) becomes (2,1,0).
        /// </summary>
        public static IEnumerable<XYZ> MovePoints(IEnumerable<XYZ> points, XYZ moveVector)
        {
            List<XYZ> pp = new List<XYZ>();
            foreach (var item in points)
            {
                pp.Add(item+moveVector);
            }
            return pp;
        }

        /// <summary>
        /// Averages the non-null points, seeded with the first non-null point rather than zero; XYZ
        /// addition yields new objects, so the inputs are not altered. Returns null when no point
        /// is non-null or anything throws.
        /// </summary>
        public static XYZ GetMiddlePoint(List<XYZ> points)
        {
        

            XYZ meanPoint = null;
            try
            {
                


                XYZ finalMean = null;
                int pointsCount = 0;
                foreach (var xyz in points)
                {
                    if (xyz != null)
                    {
                        pointsCount++;
                        if (finalMean == null)
                        {
                            finalMean = xyz;
                        }
                        else
                        {
                            finalMean += xyz;
                        }
                    }
                }

                if (finalMean != null)
                {
                    return finalMean / pointsCount;
                }

            }
            catch
            {
                meanPoint = null;
            }

            return meanPoint;
        }

        /// <summary>
        /// params overload of GetMiddlePoint with the same averaging and the same null results.
        /// </summary>
        public static XYZ GetMiddlePoint(params XYZ[] points)
        {
            XYZ meanPoint = null;
            try
            {
            
                

                XYZ finalMean = null;
                int pointsCount = 0;
                foreach (var xyz in points)
                {
                    if (xyz != null)
                    {
                        pointsCount++;
                        if (finalMean == null)
                        {
                            finalMean = xyz;
                        }
                        else
                        {
                            finalMean += xyz;
                        }
                    }
                }

                if (finalMean != null)
                {
                    return finalMean / pointsCount;
                }

            }
            catch
            {
                meanPoint = null;
            }

            return meanPoint;
        }

        /// <summary>
        /// Exchanges the two references. s is copied into a new XYZ first, so a null s throws.
        /// </summary>
        public static void SwapPoints(ref XYZ s, ref XYZ e)
        {
            var tmpS = new XYZ(s.X, s.Y, s.Z);
            s = e;
            e = tmpS;
        }

        /// <summary>
        /// Checks every ordered pair, skips pairs equal within tolerance, and keeps the farthest.
        /// IsMoreOrEqual lets a later pair at the same distance replace an earlier one. Returns
        /// null when the list has fewer than two distinct points or throws.
        /// </summary>
        public static List<XYZ> GetMostDistantTwoPoints(List<XYZ> points)
        {
            try
            {
                var maxDist = double.MinValue;
                XYZ p1 = null;
                XYZ p2 = null;
                foreach (var p in points)
                {
                    foreach (var item in points)
                    {
                        if (!IsTwoPointsEqualByDoubleComparison(p, item))
                        {
                            var dist = p.DistanceTo(item);
                            if (DoubleUtilities.IsMoreOrEqual(dist, maxDist))
                            {
                                maxDist = dist;
                                p1 = p;
                                p2 = item;
                            }
                        }
                    }
                }

                if (p1 != null && p2 != null) return new List<XYZ>() {p1, p2};
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Nearest-pair counterpart by index: it skips a point against itself and pairs equal
        /// within 0.0001. Both orders of each pair are visited, so for A and B alone (A,B) is found
        /// first, then replaced by (B,A) through IsLessOrEqual, and [B,A] is returned.
        /// </summary>
        public static List<XYZ> GetNearestTwoPoints(List<XYZ> points)
        {
            try
            {
                var minDist = double.MaxValue;
                XYZ p1 = null;
                XYZ p2 = null;
                for (int i = 0; i < points.Count; i++)
                {
                    for (int j = 0; j < points.Count; j++)
                    {
                        if (i != j && !points[i].ArePointsEqual(points[j], 0.0001))
                        {
                            var dist = points[i].DistanceTo(points[j]);
                            if (DoubleUtilities.IsLessOrEqual(dist, minDist))
                            {
                                minDist = dist;
                                p1 = points[i];
                                p2 = points[j];
                            }
                        }
                    }
                }

                if (p1 != null && p2 != null) return new List<XYZ>() { p1, p2 };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Much optimized function without points coparison inside one list
        /// </summary>
        /// <param name="points1"></param>
        /// <param name="points2"></param>
        /// <returns></returns>
        public static List<XYZ> GetNearestTwoPoints(List<XYZ> points1, List<XYZ> points2)
        {
            // Compares each point of points1 with each point of points2 with no equality check, so
            // a shared point gives distance 0. The result is ordered with the points1 member
            // first. Either list being empty gives null.
            try
            {
                var minDist = double.MaxValue;
                XYZ p1 = null;
                XYZ p2 = null;
                for (int i = 0; i < points1.Count; i++)
                {
                    for (int j = 0; j < points2.Count; j++)
                    {
                        var dist = points1[i].DistanceTo(points2[j]);
                        if (DoubleUtilities.IsLessOrEqual(dist, minDist))
                        {
                            minDist = dist;
                            p1 = points1[i];
                            p2 = points2[j];
                        }
                    }
                }

                if (p1 != null && p2 != null) return new List<XYZ>() { p1, p2 };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Sorts the caller's list in place with XYZ_ByDirectionComparer and measures between the
        /// first and last entries along measureVector through GetDistance. Fewer than two points or
        /// a failure gives 0.
        /// </summary>
        public static double GetDimensionInVector(this List<XYZ> allGeometryPoints, XYZ measureVector)
        {
            try
            {
                if (allGeometryPoints.Count > 1)
                {
                    allGeometryPoints.Sort(new XYZ_ByDirectionComparer(measureVector));
                    var p0 = allGeometryPoints.FirstOrDefault();
                    var p1 = allGeometryPoints.LastOrDefault();
                    return PointUtils.GetDistance(p0, p1, measureVector);
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Sorts by heightVec and takes the first point as the bottom, then builds an unbound line
        /// through it along widthVec. It re-sorts by widthVec, projects the first and last points
        /// onto that line and returns their midpoint. The caller's list ends up sorted by widthVec;
        /// failures return null.
        /// </summary>
        public static XYZ GetLocationPointMiddlePointOnBottom(List<XYZ> points, XYZ heightVec, XYZ widthVec)
        {
            XYZ locPoint = null;

            try
            {
                XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(heightVec);
                points.Sort(comparer);
                var bottomPoint = points.First();
                var axis = LineUtils.NewLineUnbound(bottomPoint, widthVec);

                comparer = new XYZ_ByDirectionComparer(widthVec);
                points.Sort(comparer);

                var p1 = ProjectionUtils.GetPointProjected(axis, points.FirstOrDefault());
                var p2 = ProjectionUtils.GetPointProjected(axis, points.LastOrDefault());

                locPoint = PointUtils.GetMiddlePoint(p1, p2);
            }
            catch
            {
            }

            return locPoint;
        }

        /// <summary>
        /// Picks the point nearest to point when only separation along dir counts, so candidates on
        /// either side compete equally. A null sequence returns null, and an empty one does too.
        /// </summary>
        public static XYZ GetClosestPointAnyDirection(XYZ point,XYZ dir, IEnumerable<XYZ> points)
        {
            if (points == null) return null;
            var p = points.Select(x => new
                {
                    Point = x, Distance = GetDistance(x, point, dir)
                })
                .OrderBy(x => x.Distance)
                .FirstOrDefault();
            return p?.Point;
        }

        /// <summary>
        /// Uses the signed 3D distance from each candidate to point and keeps those that
        /// IsZeroOrMore accepts. It then returns the one with the smallest distance, so candidates
        /// on the negative side of dir are dropped.
        /// </summary>
        public static XYZ GetClosestPointByDirection(XYZ point,XYZ dir, IEnumerable<XYZ> points)
        {
            if (points == null) return null;
            var p = points.Select(x => new
                {
                    Point = x, Distance = GetDistanceWithSign(x, point, dir)
                })
                .Where(x => x.Distance.IsZeroOrMore())
                .OrderBy(x => x.Distance)
                .FirstOrDefault();
            return p?.Point;
        }
        
    }
}
