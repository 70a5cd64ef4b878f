/*
 * Two planes that bound something from two opposite sides.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.WorkshopDrawings.Model
{
    public class TwoBoundingPlanes
    {
        /// <summary>Planes set afterwards.</summary>
        public TwoBoundingPlanes()
        {
        }

        public TwoBoundingPlanes(Plane plane1, Plane plane2)
        {
            Plane1 = plane1;
            Plane2 = plane2;
        }

        public Plane Plane1 { get; set; }

        public Plane Plane2 { get; set; }

        /// <summary>Plane1 is the bottom (start) bound of the element these bounds were cut from.</summary>
        public bool Plane1IsBottomOfOriginal { get; set; }

        /// <summary>Plane2 is the top (end) bound of the element these bounds were cut from.</summary>
        public bool Plane2IsTopOfOriginal { get; set; }

        /// <summary>Position of these bounds among the bounds the original element was cut into.</summary>
        public int IndexOfThisElementInOriginal { get; set; }

        /// <summary>Distance between the two planes, along the first plane's normal.</summary>
        public double GetDistanceBetweenPlanes()
        {
            return Math.Abs(Plane1.Normal.Normalize().DotProduct(Plane2.Origin - Plane1.Origin));
        }

        /// <summary>
        /// The line through the point that spans from the first plane to the second, along the first plane's normal.
        /// With alongPlane1Normal the line always runs the way the first plane's normal points.
        /// </summary>
        public Line GetLineBetweenBounds(XYZ point, bool alongPlane1Normal = false)
        {
            var normal = Plane1.Normal.Normalize();
            var start = point - normal * normal.DotProduct(point - Plane1.Origin);
            var end = point - normal * normal.DotProduct(point - Plane2.Origin);
            if (alongPlane1Normal && (end - start).DotProduct(normal) < 0)
            {
                return Line.CreateBound(end, start);
            }

            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// The distance from the point to the nearer of the two planes, and the direction from that
        /// plane towards the point (its normal, turned to the point's side).
        /// </summary>
        public Tuple<double, XYZ> GetDistanceAndDirectionFromClosestPlane(XYZ point)
        {
            double d1 = Plane1.Normal.DotProduct(point - Plane1.Origin);
            double d2 = Plane2.Normal.DotProduct(point - Plane2.Origin);
            bool firstIsCloser = Math.Abs(d1) <= Math.Abs(d2);
            double d = firstIsCloser ? d1 : d2;
            XYZ normal = firstIsCloser ? Plane1.Normal : Plane2.Normal;
            return Tuple.Create(Math.Abs(d), d >= 0 ? normal : normal.Negate());
        }

        /// <summary>
        /// Whether the point lies between the two planes, measured along the first plane's normal.
        /// A point on either plane counts as inside unless the caller says otherwise.
        /// </summary>
        public bool IsPointBetweenBounds(XYZ point, bool pointOnBoundPlaneShouldBeConsideredAsInsideBounds = true)
        {
            double toPoint = Plane1.Normal.DotProduct(point - Plane1.Origin);
            double toPlane2 = Plane1.Normal.DotProduct(Plane2.Origin - Plane1.Origin);
            double min = Math.Min(0, toPlane2);
            double max = Math.Max(0, toPlane2);
            return pointOnBoundPlaneShouldBeConsideredAsInsideBounds
                ? toPoint.IsBetween(min, max)
                : toPoint.IsMoreAndNotEqual(min) && toPoint.IsLessAndNotEqual(max);
        }

        /// <summary>
        /// As IsPointBetweenBounds, with the bounds moved out by the tolerance on both sides (in, when it is
        /// negative).
        /// </summary>
        public bool IsPointBetweenBoundsWithTolerance(XYZ point, double tolerance, bool pointOnBoundPlaneShouldBeConsideredAsInsideBounds = true)
        {
            XYZ axis = Plane1.Normal.Normalize();
            double toPoint = axis.DotProduct(point - Plane1.Origin);
            double toPlane2 = axis.DotProduct(Plane2.Origin - Plane1.Origin);
            double min = Math.Min(0, toPlane2) - tolerance;
            double max = Math.Max(0, toPlane2) + tolerance;
            return pointOnBoundPlaneShouldBeConsideredAsInsideBounds
                ? toPoint.IsBetween(min, max)
                : toPoint.IsMoreAndNotEqual(min) && toPoint.IsLessAndNotEqual(max);
        }

        /// <summary>
        /// Orders the planes so that Plane1 comes first along the direction; true when they were swapped.
        /// </summary>
        public virtual bool ReSortPlanes(XYZ byDirection)
        {
            if (byDirection.DotProduct(Plane2.Origin - Plane1.Origin) < 0)
            {
                (Plane1, Plane2) = (Plane2, Plane1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Whether the span between the other's planes overlaps this span (both measured along this
        /// Plane1's normal) by more than the tolerance, or has the same bounds. Spans that only touch
        /// don't count.
        /// </summary>
        public bool IsBoundsIntersectingOrEqual(TwoBoundingPlanes other)
        {
            XYZ axis = Plane1.Normal.Normalize();
            double toPlane2 = axis.DotProduct(Plane2.Origin - Plane1.Origin);
            double min = Math.Min(0, toPlane2);
            double max = Math.Max(0, toPlane2);
            double other1 = axis.DotProduct(other.Plane1.Origin - Plane1.Origin);
            double other2 = axis.DotProduct(other.Plane2.Origin - Plane1.Origin);
            double otherMin = Math.Min(other1, other2);
            double otherMax = Math.Max(other1, other2);
            if (DoubleUtilities.IsDoublesEqual(min, otherMin) && DoubleUtilities.IsDoublesEqual(max, otherMax))
            {
                return true;
            }
            return (Math.Min(max, otherMax) - Math.Max(min, otherMin)).IsMoreAndNotEqual(0);
        }

        /// <summary>
        /// The curve's line cut off at the two planes (from where it meets Plane1 to where it meets Plane2);
        /// the curve's own ends when it runs along them.
        /// </summary>
        public Line TrimLineToPlanes(Curve curve)
        {
            Line line = curve as Line ?? Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
            XYZ start = IntersectionUtils.LinePlaneIntersection(Plane1, line);
            XYZ end = IntersectionUtils.LinePlaneIntersection(Plane2, line);
            if (start == null || end == null || start.IsAlmostEqualTo(end))
            {
                return line;
            }
            return Line.CreateBound(start, end);
        }
    }
}
