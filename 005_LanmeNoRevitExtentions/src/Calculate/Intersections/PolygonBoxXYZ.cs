/*
 * Narrows the oriented box test to a polygonal outline. A curve must first pass the base box test,
 * then some segment of its tessellation, projected onto the leftToRight and bottomToTop
 * directions, must meet the polygon. The polygon is built once in the constructor in that same
 * projection, so both share plane coordinates. Without curves or directions the base behaviour
 * stays.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.Calculate.Intersections
{
    /// <summary>
    /// An oriented box whose outline in the plane of its left-to-right and bottom-to-top directions is a polygon
    /// (e.g. a sloped opening's profile) rather than a rectangle. A curve intersects it when it passes through
    /// the box and through the polygon. Without a polygon it is a plain oriented box.
    /// </summary>
    public class PolygonBoxXYZ : OrientedXYZBox
    {
        private readonly List<XYZ> _polygon;
        private readonly XYZ _leftToRight;
        private readonly XYZ _bottomToTop;

        public PolygonBoxXYZ(XYZ p1, XYZ p2, XYZ p3, XYZ p4, XYZ facingDirection, XYZ widthDirection, bool isNotVerticalElement = false)
            : base(p1, p2, p3, p4, facingDirection, widthDirection, isNotVerticalElement)
        {
        }

        public PolygonBoxXYZ(List<Curve> polygonCurves, XYZ leftToRight, XYZ bottomToTop, XYZ p1, XYZ p2, XYZ p3, XYZ p4,
            XYZ facingDirection, XYZ widthDirection, bool isNotVerticalElement = false)
            : base(p1, p2, p3, p4, facingDirection, widthDirection, isNotVerticalElement)
        {
            if (polygonCurves != null && polygonCurves.Count > 0 && leftToRight != null && bottomToTop != null)
            {
                _leftToRight = leftToRight.Normalize();
                _bottomToTop = bottomToTop.Normalize();
                // Each curve gives its tessellated points but its last, so a chained loop does not
                // repeat the point where one curve ends and the next begins.
                _polygon = polygonCurves.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).Select(ToPlane).ToList();
            }
        }

        /// <summary>
        /// No origin is subtracted; this works because curve points are projected the same way.
        /// </summary>
        private XYZ ToPlane(XYZ point) => new XYZ(point.DotProduct(_leftToRight), point.DotProduct(_bottomToTop), 0);

        public override bool IsIntersecting(Curve curve, bool addZ = true, bool includeIntersectionsOnEdge = true)
        {
            if (!base.IsIntersecting(curve, addZ, includeIntersectionsOnEdge))
                return false;
            // Fewer than three vertices enclose no area, so the box result stands.
            if (_polygon == null || _polygon.Count < 3)
                return true;
            List<XYZ> points = curve.Tessellate().Select(ToPlane).ToList();
            for (int i = 0; i + 1 < points.Count; i++)
            {
                if (IsSegmentInPolygon(points[i], points[i + 1], includeIntersectionsOnEdge))
                    return true;
            }
            return false;
        }

        private bool IsSegmentInPolygon(XYZ a, XYZ b, bool includeIntersectionsOnEdge)
        {
            // The midpoint catches a segment inside whose both ends lie on the outline, where the
            // end tests may fail.
            if (IsInside(a) || IsInside(b) || IsInside((a + b) / 2))
                return true;
            for (int i = 0; i < _polygon.Count; i++)
            {
                XYZ c = _polygon[i], d = _polygon[(i + 1) % _polygon.Count];
                double d1 = Side(c, d, a), d2 = Side(c, d, b), d3 = Side(a, b, c), d4 = Side(a, b, d);
                // Opposite signs on both sides mean a proper crossing: for a=(0,0), b=(2,2),
                // c=(0,2), d=(2,0), d1=-4, d2=4, d3=4, d4=-4.
                if (d1 * d2 < 0 && d3 * d4 < 0)
                    return true;
                if (includeIntersectionsOnEdge && (IsOnSegment(c, d, a) || IsOnSegment(c, d, b) || IsOnSegment(a, b, c) || IsOnSegment(a, b, d)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Twice the signed area of triangle a, b, p: positive when p is left of a→b, zero when
        /// collinear.
        /// </summary>
        private static double Side(XYZ a, XYZ b, XYZ p) => (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);

        private static bool IsOnSegment(XYZ a, XYZ b, XYZ p)
        {
            double length = a.DistanceTo(b);
            return length > Tolerance ? System.Math.Abs(Side(a, b, p)) / length <= Tolerance && (p - a).DotProduct(b - a) >= -Tolerance && (p - b).DotProduct(a - b) >= -Tolerance
                : p.DistanceTo(a) <= Tolerance;
        }

        /// <summary>Even-odd test of a point strictly inside the polygon.</summary>
        private bool IsInside(XYZ p)
        {
            bool inside = false;
            for (int i = 0, j = _polygon.Count - 1; i < _polygon.Count; j = i++)
            {
                XYZ a = _polygon[i], b = _polygon[j];
                // Casts a ray towards +X; requiring the edge's ends on opposite sides of p's Y
                // skips horizontal edges, so the division never meets zero.
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }
    }
}
