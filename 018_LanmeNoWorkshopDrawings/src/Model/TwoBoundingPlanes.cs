/*
 * Two planes that bound something from two opposite sides.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;

namespace LanmeNo.WorkshopDrawings.Model
{
    public class TwoBoundingPlanes
    {
        public TwoBoundingPlanes(Plane plane1, Plane plane2)
        {
            Plane1 = plane1;
            Plane2 = plane2;
        }

        public Plane Plane1 { get; set; }

        public Plane Plane2 { get; set; }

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
    }
}
