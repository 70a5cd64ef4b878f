/*
 * Tests on a pair of bounding planes: whether the pair bounds a direction, and whether a line
 * lies between the two planes.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.InsertExtensions.Common.Shapes
{
    public static class TwoBoundingPlanesExtensions
    {
        /// <summary>
        /// The pair bounds a direction when the direction runs along the normal of its planes (either way).
        /// </summary>
        public static bool IsBoundingDirection(this TwoBoundingPlanes planes, XYZ direction)
        {
            return planes.Plane1.Normal.IsVectorsEqualAnySide(direction);
        }

        /// <summary>
        /// Whether the line reaches in between the two planes, measured along the first plane's normal.
        /// isPartiallyBetween is set when only a part of the line lies between them.
        /// </summary>
        public static bool IsLineBetweenBounds(this TwoBoundingPlanes planes, Line line, ref bool isPartiallyBetween,
            bool pointOnBoundPlaneShouldBeConsideredAsInsideBounds = true)
        {
            var normal = planes.Plane1.Normal;
            double toPlane2 = normal.DotProduct(planes.Plane2.Origin - planes.Plane1.Origin);
            double min = Math.Min(0, toPlane2);
            double max = Math.Max(0, toPlane2);
            double d0 = normal.DotProduct(line.GetEndPoint(0) - planes.Plane1.Origin);
            double d1 = normal.DotProduct(line.GetEndPoint(1) - planes.Plane1.Origin);
            double lineMin = Math.Min(d0, d1);
            double lineMax = Math.Max(d0, d1);

            bool overlaps = pointOnBoundPlaneShouldBeConsideredAsInsideBounds
                ? lineMax.IsMoreOrEqual(min) && lineMin.IsLessOrEqual(max)
                : lineMax.IsMoreAndNotEqual(min) && lineMin.IsLessAndNotEqual(max);
            isPartiallyBetween = overlaps && (lineMin.IsLessAndNotEqual(min) || lineMax.IsMoreAndNotEqual(max));
            return overlaps;
        }
    }
}
