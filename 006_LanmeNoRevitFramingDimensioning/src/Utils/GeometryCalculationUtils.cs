/*
 * Point and line tests used when stud lines are cut: whether a point is on a line, whether a line
 * runs along the global X axis, and the line's middle point. Written from its caller (007 StudLineModifier).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.Utils
{
    public static class GeometryCalculationUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Whether the point lies on the bound line, its ends included: its distance from the nearest
        /// point of the segment is within the tolerance.
        /// </summary>
        public static bool IsPointOnLine(Line line, XYZ point)
        {
            if (line == null || point == null)
            {
                return false;
            }
            XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1);
            var segment = end - start;
            var lengthSquared = segment.DotProduct(segment);
            if (lengthSquared < Tolerance * Tolerance)
            {
                return point.DistanceTo(start) <= Tolerance;
            }
            var t = (point - start).DotProduct(segment) / lengthSquared;
            if (t < 0) t = 0;
            if (t > 1) t = 1;
            return point.DistanceTo(start + segment * t) <= Tolerance;
        }

        /// <summary>Whether the line runs along the global X axis (either way).</summary>
        public static bool IsXLine(this Line line)
        {
            return line != null && line.Direction.CrossProduct(XYZ.BasisX).GetLength() <= Tolerance;
        }

        /// <summary>The point halfway along the line.</summary>
        public static XYZ GetPointOnTheLine(this Line line)
        {
            return (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2;
        }
    }
}
