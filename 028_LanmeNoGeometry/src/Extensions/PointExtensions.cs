using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Geometry.Extensions
{
    public static class PointExtensions
    {

        /// <summary>
        /// Retrieves distinct points from a collection based on their coordinates.
        /// </summary>
        /// <param name="points">The collection of points to be filtered for distinct coordinates.</param>
        /// <returns>
        /// The distinct points from the input collection.
        /// </returns>
        public static List<XYZ> GetDistinctPoints(this IEnumerable<XYZ> points)
        {
            return PointUtils.GetDistinctPoints(points.ToList());
        }

        /// <summary>
        /// Retrieves the two points from a collection that have the greatest distance between them.
        /// </summary>
        /// <param name="points">A collection of points for which the most distant pair is needed.</param>
        /// <returns>
        /// A list containing the two points from the input collection that have the greatest distance between them.
        /// </returns>
        public static List<XYZ> GetMostDistantTwoPoints(this IEnumerable<XYZ> points)
        {
            return PointUtils.GetMostDistantTwoPoints(points.ToList());
        }

        /// <summary>
        /// Retrieves the two nearest points from a collection of XYZ points based on the distance between them.
        /// </summary>
        /// <param name="points">Collection of points from which to find the two nearest points.</param>
        /// <returns>
        /// The two nearest points from the given collection based on the distance calculation between them.
        /// </returns>
        public static List<XYZ> GetNearestTwoPoints(this IEnumerable<XYZ> points)
        {
            return PointUtils.GetNearestTwoPoints(points.ToList());
        }

        /// <summary>
        /// Returns the two nearest points between two XYZ lists.
        /// </summary>
        /// <param name="points1">The first XYZ list.</param>
        /// <param name="points2">The second XYZ list.</param>
        /// <returns>
        /// An XYZ list containing the two nearest points between the two input XYZ lists.
        /// </returns>
        public static List<XYZ> GetNearestTwoPoints(this List<XYZ> points1,
            List<XYZ> points2)
        {
            return PointUtils.GetNearestTwoPoints(points1, points2);
        }

        /// <summary>
        /// Calculates the midpoint between two points.
        /// </summary>
        /// <param name="p1">The first point.</param>
        /// <param name="p2">The second point.</param>
        /// <returns>The midpoint between the two points.</returns>
        public static XYZ GetMiddlePoint(this XYZ p1,
            XYZ p2)
        {
            var toCheck = new List<XYZ>()
            {
                p1, p2
            };

            return toCheck.GetMiddlePoint();
            
        }

        /// <summary>The plain average of the points (PointUtils.GetMeanPoint).</summary>
        public static XYZ GetMeanPoint(this IEnumerable<XYZ> points) => PointUtils.GetMeanPoint(points.ToList());

        /// <summary>PointUtils.SortPointsByMultipleDirections as an extension.</summary>
        public static List<XYZ> SortPointsByMultipleDirections(this List<XYZ> points, XYZ primaryDir, XYZ secondaryDir) => PointUtils.SortPointsByMultipleDirections(points, primaryDir, secondaryDir);

        /// <summary>LineUtils.NewLineBound as an extension: a bound line from this point to the end point.</summary>
        public static Line NewLineBound(this XYZ point, XYZ endPoint) => LineUtils.NewLineBound(point, endPoint);

        /// <summary>
        /// Whether the point lies between two parallel lines (or on one): the ways from the point
        /// to the nearest points of the two lines, taken unbound, do not point the same way.
        /// </summary>
        public static bool IsBetweenParallelLines(this XYZ point, Line line1, Line line2)
        {
            XYZ toFirst = Line.CreateUnbound(line1.Origin, line1.Direction).Project(point).XYZPoint - point;
            XYZ toSecond = Line.CreateUnbound(line2.Origin, line2.Direction).Project(point).XYZPoint - point;
            return toFirst.DotProduct(toSecond) <= 1e-9;
        }

        /// <summary>
        /// Calculates the average of the distinct points of a sequence.
        /// </summary>
        /// <param name="sequence">The list of points.</param>
        /// <returns>
        /// The average of the distinct points, the single point for a one-item sequence, or null for an empty one.
        /// </returns>
        public static XYZ GetMiddlePoint(this IEnumerable<XYZ> sequence)
        {
            var list = sequence?.ToList();

            if (list.IsNotEmpty())
            {
                if (list.IsSingleItem())
                {
                    return list.FirstOrDefault();
                }

                var points = list
                    .GetDistinctPoints();

                var counter = 0;

                var total = XYZ.Zero;

                foreach (var p in points)
                {
                    counter++;

                    total += p;
                }

                return total / Convert.ToDouble(counter);
            }

            return null;
        }

        /// <summary>
        /// Returns a distance from a plane (Optionally with sign depending on the given plane)
        /// </summary>
        /// <param name="point">The XYZ point</param>
        /// <param name="plane">The plane</param>
        /// <returns>Distance from a point to a plane</returns>
        public static double DistanceTo(this XYZ point,
            Plane plane,
            bool withSign = false,
            int signInBack = 1,
            int signIfInFront = -1)
        {
            if (!withSign)
            {
                return point.DistanceTo(plane.Project(point));
            }

            return PlaneUtils
                .GetDistanceToPlaneWithRegardOfPlaneNormal(point, plane,
                signInBack,
                signIfInFront);
        }


        /// <summary>
        /// Calculates the distance from a 3D point to a 3D plane along a specified direction.
        /// </summary>
        /// <param name="point">The 3D point from which the distance is measured.</param>
        /// <param name="plane">The 3D plane to which the distance is measured.</param>
        /// <param name="dir">Vector along which we are looking for the intersection.</param>
        /// <returns>
        /// The distance from the 3D point to the 3D plane along the specified direction.
        /// </returns>
        public static double DistanceTo(this XYZ point,
            Plane plane,
            XYZ dir)
        {
            var result = 0.0;
            try
            {
                var onPlane = point.GetOnPlane(plane, dir);

                if (onPlane != null)
                {
                    return point.DistanceTo(onPlane);
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Returns the projected  point on a plane
        /// </summary>
        /// <param name="point">The XYZ point to project on the plane</param>
        /// <param name="plane">The plane on which to project the point</param>
        /// <returns>The projected XYZ on a plane</returns>
        public static XYZ GetOnPlane(this XYZ point,
            Plane plane)
        {
            return plane.Project(point);
        }

        /// <summary>
        /// Gets the on plane.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="plane">The plane.</param>
        /// <param name="dir">The dir.</param>
        /// <returns>The on plane<see cref="XYZ"/></returns>
        public static XYZ GetOnPlane(this XYZ point,
            Plane plane,
            XYZ dir)
        {
            return IntersectionUtils.CurvePlaneIntersection(point
                .NewLineUnbound(dir),
                plane,
                true);
        }

        /// <summary>
        /// Returns a line from two points
        /// </summary>
        /// <param name="sp">Start of line</param>
        /// <param name="ep">End of line</param>
        /// <param name="bound">Should the line be bounded or not</param>
        /// <returns>Line</returns>
        public static Curve NewLine(this XYZ sp,
            XYZ ep,
            bool bound = true)
        {
            if (bound)
            {
                return LineUtils.NewLineBound(sp, ep);
            }

            return LineUtils.NewLineUnbound(sp, ep);
        }

        public static void DrawPoint(this XYZ p, Document doc)
        {
            doc.DrawPoint(p,
                0.05);

            doc.Regenerate();
        }

        public static void DrawPoints(this List<XYZ> points,
            Document doc)
        {
            if (!points.IsNullOrEmptyIList())
            {
                points.ForEach(p => DrawPoint(p, doc));
            }

            doc.Regenerate();
        }

        public static ModelCurve DrawCurve(this XYZ sp,
            Document doc,
            XYZ ep,
            bool drawVector = false)
        {
            if (drawVector)
            {
                sp.DrawVector(doc,
                    sp.GetVector(ep));
            }

            var line = doc.DrawLine(sp, ep);

            doc.Regenerate();

            return line;
        }
        
        public static ModelCurve DrawVector(this XYZ sp,
            Document doc,
            XYZ dir)
        {
            var result = doc.DrawVector(sp, dir);

            doc.Regenerate();

            return result;
        }

        /// <summary>
        /// Calculates the offset point from a given source point in a specified direction and distance.
        /// </summary>
        /// <param name="p">The source point from which the offset point is calculated.</param>
        /// <param name="dir">The direction vector in which the offset point should be calculated.</param>
        /// <param name="offset">The distance by which the point should be offset from the source point.</param>
        /// <returns>
        /// The offset point that is at a distance of offset from the source point in the specified direction.
        /// </returns>
        public static XYZ OffsetPoint(this XYZ p,
            XYZ dir,
            double offset)
        {
            return p + (dir * offset);
        }

        /// <summary>
        /// Finds the nearest point to a given point from a collection of points.
        /// </summary>
        /// <param name="p">The reference point used to find the nearest point.</param>
        /// <param name="points">The collection of points to search for the nearest point.</param>
        /// <returns>
        /// The point in the collection that is nearest to the reference point.
        /// </returns>
        public static XYZ FindNearestPoint(this XYZ p, IEnumerable<XYZ> points)
        {
            return p.GetNearestPoint(points);
        }

        /// <summary>
        /// Finds the furthest point from a given point within a collection of points.
        /// </summary>
        /// <param name="p">The reference point from which the distance is measured.</param>
        /// <param name="points">The collection of points to search from.</param>
        /// <returns>
        /// The furthest point from the given point within the collection of points.
        /// </returns>
        public static XYZ FindFurthestPoint(this XYZ p, IEnumerable<XYZ> points)
        {
            return points.ToList().GetMostDistantPoint(p);
        }

        /// <summary>
        /// Orders a list of points along a specified direction.
        /// </summary>
        /// <param name="points">The list of points to be ordered.</param>
        /// <param name="dir">The direction vector used for ordering the points.</param>
        /// <returns>
        /// A List<XYZ> that represents the points ordered along the 'dir' vector.
        /// </returns>
        public static List<XYZ> OrderPoints(this IEnumerable<XYZ> points,
            XYZ dir)
        {
            return points.ToList().SortPointsInDirection(dir);
        }

        /// <summary>
        /// Gets the projected point on curve.
        /// </summary>
        /// <param name="p">The p<see cref="XYZ"/></param>
        /// <param name="c">The c<see cref="Curve"/></param>
        /// <returns>The <see cref="XYZ"/></returns>
        public static XYZ GetOnCurve(this XYZ p,
            Curve c)
        {
            return ProjectionUtils
                .GetPointProjected(c, p);
        }


        /// <summary>
        /// Gets the on curve perpendicular.
        /// </summary>
        /// <param name="p">The <see cref="XYZ"/> point.</param>
        /// <param name="c">The <see cref="Curve"/> to be projected.</param>
        /// <returns>The <see cref="XYZ"/> projected on the <see cref="Curve"/>.</returns>
        public static XYZ GetOnCurvePerpendicular(this XYZ p,
            Curve c,
            bool checkIsOnCurve = false)
        {
            var result = ProjectionUtils
                .GetPointProjectedPerpendicular(c, p);

            if (checkIsOnCurve && !c.IsOnCurve(result, 0.001))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Gets the point projected on curve.
        /// </summary>
        /// <param name="points">The points<see cref="List{XYZ}"/></param>
        /// <param name="c">The curve<see cref="Curve"/></param>
        /// <returns>The list of points projected on the curve<see cref="List{XYZ}"/></returns>
        public static List<XYZ> GetOnCurve(this List<XYZ> points,
            Curve c)
        {
            var result = new List<XYZ>();

            foreach (var point in points)
            {
                var projected = point
                    .GetOnCurvePerpendicular(c);

                if (projected != null)
                {
                    result.Add(projected);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the point from a list of points which is the most distant to a given curve.
        /// </summary>
        /// <param name="points">The collection of XYZ points.</param>
        /// <param name="c">The curve to measure the distance from.</param>
        /// <returns>
        /// The XYZ point from the list that is the most distant to the given curve.
        /// </returns>
        public static XYZ GetMostDistantPoint(this IEnumerable<XYZ> points,
            Curve c)
        {
            return c.GetMostDistantPoint(points);
        }

        /// <summary>
        /// Creates a plane passing through this point, using the n as its normal.
        /// </summary>
        /// <param name="origin">The point to pass through.</param>
        /// <param name="n">A vector perpendicular to the plane.</param>
        /// <returns>The new plane.</returns>
        public static Plane GetPlane(this XYZ origin,
            XYZ n)
        {
            return PlaneUtils.NewPlane(n, origin);
        }

        /// <summary>
        /// Determines whether a point is in front of a given plane.
        /// </summary>
        /// <param name="p">The point to check.</param>
        /// <param name="plane">The plane to compare the point against.</param>
        /// <param name="checkIfPointIsOnPlane">Specify whether to check of the point is also on a plane in calculation</param>
        /// <returns>
        /// A boolean value indicating whether the point is in front of the plane.
        /// </returns>
        public static bool IsPointInFrontOfPlane(this XYZ p,
            Plane plane,
            bool checkIfPointIsOnPlane = false)
        {
            return p.IsPointInFrontOfPlaneByNormal(plane,
                checkIfPointIsOnPlane,
                0.017);
        }

        /// <summary>
        /// Determines whether the point is on the face.
        /// </summary>
        /// <param name="p">The point.</param>
        /// <param name="f">The face.</param>
        /// <param name="treshold">The treshold.</param>
        /// <returns>
        /// True if the point is on the face, otherwise false.
        /// </returns>
        public static bool IsOnFace(this XYZ p,
            Face f,
            double treshold = 0.0001)
        {
            return PointUtils
                .IsPointOnFaceByPointDoubleCompare(f, 
                p, 
                treshold);
        }

        /// <summary>
        /// Checks if two points are equal
        /// </summary>
        /// <param name="p">First point</param>
        /// <param name="other">Second point</param>
        /// <returns>True if point are equal, false if they are not</returns>
        public static bool ArePointsEqual(this XYZ p, XYZ other,
            double treshold = 0.0001)
        {
            return p.IsTwoPointsEqualByDoubleComparison(other, treshold);
        }

        /// <summary>
        /// Checks if two points are not equal
        /// </summary>
        /// <param name="p">First point</param>
        /// <param name="other">Second point</param>
        /// <returns>False if point are equal, true if they are not</returns>
        public static bool ArePointsNotEqual(this XYZ p, XYZ other,
            double treshold = 0.0001)
        {
            return p.IsTwoPointsEqualByDoubleComparison(other, treshold) is false;
        }

        /// <summary>
        /// Creates a plane passing through the point with the given normal.
        /// </summary>
        /// <param name="p">Point the plane passes through</param>
        /// <param name="normal">Normal of the plane</param>
        /// <returns>New plane</returns>
        public static Plane NewPlane(this XYZ p, XYZ normal)
        {
            return PlaneUtils.NewPlane(normal, p);
        }

        /// <summary>
        /// Determines whether the specified point is located on or in front of the given plane.
        /// </summary>
        /// <param name="p">The point to be checked.</param>
        /// <param name="plane">The plane to be checked against.</param>
        /// <param name="treshold">The threshold value used for comparison.</param>
        /// <returns>
        /// True, if the point is on or in front of the plane; otherwise, false.
        /// </returns>
        public static bool IsPointOnPlaneOrInFront(this XYZ p,
            Plane plane, 
            double treshold = 0.017)
        {
            return plane.IsOnPlane(p, treshold ) || p.IsPointInFrontOfPlaneByNormal(plane, false, treshold);
        }

        /// <summary>
        /// Determines whether the specified point is located on or below the given plane, considering a threshold.
        /// </summary>
        /// <param name="p">The point to check.</param>
        /// <param name="plane">The plane to compare against.</param>
        /// <param name="treshold">The threshold value used for comparison.</param>
        /// <returns><c>true</c> if the point is on the plane or below it; otherwise, <c>false</c>.</returns>
        public static bool IsPointOnPlaneOrBelow(this XYZ p,
            Plane plane, 
            double treshold = 0.017)
        {
            return plane.IsOnPlane(p, treshold) || p.IsPointInFrontOfPlaneByNormal(plane, false, treshold) is false;
        }

        public static List<XYZ> OrderPointsByArcCentroid(this List<XYZ> points, 
            XYZ centroid, 
            XYZ normal, 
            XYZ dir)
        {
            var dict = new List<KeyValuePair<double, XYZ>>();
            var baseVector = dir;

            foreach (var p in points)
            {
                var radians = (p - centroid).Normalize().GetAngleOnPlane(baseVector, normal);
                var angle = radians * (180.0 / Math.PI);

                dict.Add(new KeyValuePair<double, XYZ>(angle, p));
            }

            dict = dict.OrderBy(kv => kv.Key).ToList();

            return dict.Select(kv => kv.Value).ToList();
        }

        public static List<XYZ> GetTransformed(this List<XYZ> points, Transform t)
        {
            var transformed = new List<XYZ>();

            points.ForEach(p =>
           {
               transformed.Add(t.OfPoint(p));
           });

            return transformed;
        }

        public static void Visualize(this XYZ point, Document document)
        {
            DirectShape.CreateElement(document, new ElementId(BuiltInCategory.OST_GenericModel))
                .SetShape(new List<GeometryObject>() { Point.Create(point) });
        }

        /// <summary>The unit vector from the point to its perpendicular foot on the line (taken unbound); null when the point lies on the line.</summary>
        public static XYZ DirectionToLine(this XYZ p, Curve line)
        {
            XYZ foot = line is Line l ? l.Origin + l.Direction * (p - l.Origin).DotProduct(l.Direction) : line.Project(p)?.XYZPoint ?? p;
            return foot.IsAlmostEqualTo(p) ? null : (foot - p).Normalize();
        }
    }
}
