/*
 * Where a bound line enters and leaves solid boxes (OrientedXYZBox): each box is clipped against
 * the line in the box's own axes (an axis along which the box has no extent does not limit it), and
 * the entry and exit points are given on the line, ordered from its start; and whether a point is
 * inside a box. Written from its caller StudLineModifier, which cuts stud lines at these points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Calculate.Intersections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding
{
    public static class OrientedXyzBoxLineIntersections
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The entry and exit points of the line in every box it passes, in order from its start.
        /// </summary>
        public static XYZ[] GetIntersectionSolidLinePoints(this IEnumerable<OrientedXYZBox> boxes, Line line)
        {
            return GetPairs(boxes, line).SelectMany(x => x).ToArray();
        }

        public static void GetIntersectionSolidLinePoints(this IEnumerable<OrientedXYZBox> boxes, Line line, out List<XYZ> intersectPoints)
        {
            intersectPoints = boxes.GetIntersectionSolidLinePoints(line).ToList();
        }

        /// <summary>
        /// One [entry, exit] pair for every box the line passes. When the opening member crosses the
        /// line (openingIntersects), pairs lying between its first and last crossing point are left out:
        /// there the opening member takes the cut.
        /// </summary>
        public static List<XYZ[]> GetIntersectionSolidLinePoints(this IEnumerable<OrientedXYZBox> boxes, Line line,
            List<XYZ> openingPoints, bool openingIntersects)
        {
            var pairs = GetPairs(boxes, line);
            if (!openingIntersects || openingPoints == null || openingPoints.Count < 2 || line == null)
            {
                return pairs;
            }
            var low = openingPoints.Min(x => Parameter(line, x));
            var high = openingPoints.Max(x => Parameter(line, x));
            return pairs.Where(x => Parameter(line, x[1]) < low - Tolerance || Parameter(line, x[0]) > high + Tolerance).ToList();
        }

        /// <summary>Whether the point is inside the box or on its faces.</summary>
        public static bool IsPointInSolid(this OrientedXYZBox box, XYZ point)
        {
            var local = box.GetPointsTransformedToXY();
            var p = box.GetTransform().Inverse.OfPoint(point);
            for (var axis = 0; axis < 3; axis++)
            {
                double low = local.Min(x => x[axis]), high = local.Max(x => x[axis]);
                if (high - low >= Tolerance && (p[axis] < low - Tolerance || p[axis] > high + Tolerance))
                {
                    return false;
                }
            }
            return true;
        }

        private static List<XYZ[]> GetPairs(IEnumerable<OrientedXYZBox> boxes, Line line)
        {
            var pairs = new List<XYZ[]>();
            if (boxes == null || line == null)
            {
                return pairs;
            }
            foreach (var box in boxes.Where(x => x != null))
            {
                if (Clip(box, line, out var tStart, out var tEnd))
                {
                    pairs.Add(new[] { line.Evaluate(tStart, true), line.Evaluate(tEnd, true) });
                }
            }
            return pairs.OrderBy(x => Parameter(line, x[0])).ToList();
        }

        /// <summary>Slab clipping of the line's [0, 1] span in the box's local coordinates.</summary>
        private static bool Clip(OrientedXYZBox box, Line line, out double tStart, out double tEnd)
        {
            tStart = 0;
            tEnd = 1;
            var inverse = box.GetTransform().Inverse;
            var local = box.GetPointsTransformedToXY();
            XYZ a = inverse.OfPoint(line.GetEndPoint(0)), b = inverse.OfPoint(line.GetEndPoint(1));
            for (var axis = 0; axis < 3; axis++)
            {
                double low = local.Min(p => p[axis]), high = local.Max(p => p[axis]);
                if (high - low < Tolerance)
                {
                    continue;
                }
                var d = b[axis] - a[axis];
                if (Math.Abs(d) < 1e-12)
                {
                    if (a[axis] < low - Tolerance || a[axis] > high + Tolerance)
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (low - a[axis]) / d, t2 = (high - a[axis]) / d;
                tStart = Math.Max(tStart, Math.Min(t1, t2));
                tEnd = Math.Min(tEnd, Math.Max(t1, t2));
                if (tStart > tEnd + 1e-12)
                {
                    return false;
                }
            }
            return true;
        }

        private static double Parameter(Line line, XYZ point)
        {
            return (point - line.GetEndPoint(0)).DotProduct(line.Direction);
        }
    }
}
