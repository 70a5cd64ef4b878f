using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.Calculate.Intersections
{
    /// <summary>
    /// A box oriented by a width and a facing direction: its local X runs along the width direction, its Y along
    /// the facing direction and its Z along their cross product. Four points span it: the box holds every
    /// coordinate between their least and greatest along each local axis. Curves are tested against it in 3D,
    /// or, without Z, against its rectangle in the local XY plane (the box then reaches without end along Z).
    /// </summary>
    public class OrientedXYZBox
    {
        protected const double Tolerance = 1e-6;

        public XYZ P1 => _transform.OfPoint(_localPoints[0]);
        public XYZ P2 => _transform.OfPoint(_localPoints[1]);
        public XYZ P3 => _transform.OfPoint(_localPoints[2]);
        public XYZ P4 => _transform.OfPoint(_localPoints[3]);

        /// <summary>UniqueId of the element the box was taken from.</summary>
        public string ElemenUid;

        /// <summary>UID of the opening the box stands for.</summary>
        public string OpeningUID;

        public string Tag;

        /// <summary>The box stands for a gap between split plates rather than for an opening.</summary>
        public bool IsGap;

        public bool IsNotVerticalElement;

        private Transform _transform;
        private readonly XYZ[] _localPoints;

        public OrientedXYZBox(XYZ p1, XYZ p2, XYZ p3, XYZ p4, XYZ facingDirection, XYZ widthDirection, bool isNotVerticalElement = false)
        {
            IsNotVerticalElement = isNotVerticalElement;
            _transform = GetBasis(facingDirection, widthDirection);
            Transform inverse = _transform.Inverse;
            _localPoints = new[] { p1, p2, p3, p4 }.Select(x => inverse.OfPoint(x)).ToArray();
        }

        private static Transform GetBasis(XYZ facingDirection, XYZ widthDirection)
        {
            Transform basis = Transform.Identity;
            if (facingDirection == null || widthDirection == null || widthDirection.IsZeroLength())
                return basis;
            XYZ x = widthDirection.Normalize();
            XYZ z = x.CrossProduct(facingDirection);
            if (z.IsZeroLength())
                return basis;
            z = z.Normalize();
            basis.BasisX = x;
            basis.BasisY = z.CrossProduct(x);
            basis.BasisZ = z;
            return basis;
        }

        /// <summary>The box's axes (width, facing, their cross product) and where it was moved to.</summary>
        public Transform GetTransform()
        {
            return new Transform(_transform);
        }

        /// <summary>Places the box by the given transform: its points keep their coordinates in it.</summary>
        public void SetTransform(Transform transform)
        {
            _transform = new Transform(transform);
        }

        /// <summary>The four points in the box's own coordinates (width as X, facing as Y).</summary>
        public List<XYZ> GetPointsTransformedToXY()
        {
            return _localPoints.ToList();
        }

        private XYZ LocalMin => new XYZ(_localPoints.Min(p => p.X), _localPoints.Min(p => p.Y), _localPoints.Min(p => p.Z));

        private XYZ LocalMax => new XYZ(_localPoints.Max(p => p.X), _localPoints.Max(p => p.Y), _localPoints.Max(p => p.Z));

        /// <summary>The eight corners of the box in the model.</summary>
        public List<XYZ> GetCorners()
        {
            XYZ min = LocalMin, max = LocalMax;
            var corners = new List<XYZ>();
            foreach (double x in new[] { min.X, max.X })
                foreach (double y in new[] { min.Y, max.Y })
                    foreach (double z in new[] { min.Z, max.Z })
                        corners.Add(_transform.OfPoint(new XYZ(x, y, z)));
            return corners;
        }

        /// <summary>
        /// Whether the curve passes through the box. With addZ the box's extent along its Z counts too; without it
        /// only the curve's course in the box's XY plane is tested. Touching the box's faces counts only with
        /// includeIntersectionsOnEdge.
        /// </summary>
        public virtual bool IsIntersecting(Curve curve, bool addZ = true, bool includeIntersectionsOnEdge = true)
        {
            if (curve == null)
                return false;
            return IsIntersectingBox(curve, addZ, includeIntersectionsOnEdge);
        }

        protected bool IsIntersectingBox(Curve curve, bool addZ, bool includeIntersectionsOnEdge)
        {
            Transform inverse = _transform.Inverse;
            List<XYZ> points = curve.Tessellate().Select(x => inverse.OfPoint(x)).ToList();
            double margin = includeIntersectionsOnEdge ? Tolerance : -Tolerance;
            XYZ min = LocalMin, max = LocalMax;
            for (int i = 0; i + 1 < points.Count; i++)
            {
                if (IsSegmentInRange(points[i], points[i + 1], min, max, addZ ? 3 : 2, margin))
                    return true;
            }
            return false;
        }

        /// <summary>Clips the segment to the box (slab by slab) over its first axes; margin widens or narrows the box.</summary>
        protected static bool IsSegmentInRange(XYZ a, XYZ b, XYZ min, XYZ max, int axes, double margin)
        {
            double tStart = 0, tEnd = 1;
            for (int axis = 0; axis < axes; axis++)
            {
                double low = min[axis] - margin, high = max[axis] + margin;
                if (low > high)
                    return false;
                double d = b[axis] - a[axis];
                if (Math.Abs(d) < 1e-12)
                {
                    if (a[axis] < low || a[axis] > high)
                        return false;
                    continue;
                }
                double t1 = (low - a[axis]) / d, t2 = (high - a[axis]) / d;
                tStart = Math.Max(tStart, Math.Min(t1, t2));
                tEnd = Math.Min(tEnd, Math.Max(t1, t2));
                if (tStart > tEnd)
                    return false;
            }
            return true;
        }

        /// <summary>Whether a beam, given by its location line and its four side lines, passes through the box in its XY plane.</summary>
        public bool IsIntersectingBox(Line line, Line startLine, Line endLine, Line faceLine0, Line faceLine1, bool includeIntersectionsOnEdge = false)
        {
            return IsIntersecting(line, false, includeIntersectionsOnEdge) ||
                   IsIntersecting(startLine, false, includeIntersectionsOnEdge) ||
                   IsIntersecting(endLine, false, includeIntersectionsOnEdge) ||
                   IsIntersecting(faceLine0, false, includeIntersectionsOnEdge) ||
                   IsIntersecting(faceLine1, false, includeIntersectionsOnEdge);
        }

        /// <summary>
        /// Whether the given box lies wholly above this one (along this box's Z, turned upwards) and overlaps it
        /// along the width direction.
        /// </summary>
        public bool IsPassedBoxAbove(OrientedXYZBox box)
        {
            if (box == null)
                return false;
            XYZ up = _transform.BasisZ.Z < 0 ? _transform.BasisZ.Negate() : _transform.BasisZ;
            XYZ width = _transform.BasisX;
            GetRange(GetCorners(), up, out double thisLow, out double thisHigh);
            GetRange(box.GetCorners(), up, out double otherLow, out double otherHigh);
            GetRange(GetCorners(), width, out double thisStart, out double thisEnd);
            GetRange(box.GetCorners(), width, out double otherStart, out double otherEnd);
            bool overlapsInWidth = otherStart < thisEnd - Tolerance && otherEnd > thisStart + Tolerance;
            return overlapsInWidth && otherLow >= thisHigh - Tolerance;
        }

        private static void GetRange(IEnumerable<XYZ> points, XYZ direction, out double low, out double high)
        {
            List<double> values = points.Select(p => p.DotProduct(direction)).ToList();
            low = values.Min();
            high = values.Max();
        }

        /// <summary>
        /// How far the curve stands from the nearest face of the box along the vector, and the unit vector from that
        /// face towards the curve.
        /// </summary>
        public static Tuple<double, XYZ> GetDeltaBetweenBoxAndCurve(Curve curve, OrientedXYZBox box, XYZ vector)
        {
            XYZ direction = vector.Normalize();
            GetRange(box.GetCorners(), direction, out double boxLow, out double boxHigh);
            GetRange(curve.Tessellate(), direction, out double curveLow, out double curveHigh);
            if (curveLow >= boxHigh)
                return Tuple.Create(curveLow - boxHigh, direction);
            if (curveHigh <= boxLow)
                return Tuple.Create(boxLow - curveHigh, direction.Negate());
            double middle = (curveLow + curveHigh) / 2;
            return middle - boxLow < boxHigh - middle
                ? Tuple.Create(middle - boxLow, direction)
                : Tuple.Create(boxHigh - middle, direction.Negate());
        }

        /// <summary>Draws the box's twelve edges as model lines.</summary>
        public void DrawBox(Document doc)
        {
            List<XYZ> c = GetCorners();
            int[,] edges = { { 0, 1 }, { 2, 3 }, { 4, 5 }, { 6, 7 }, { 0, 2 }, { 1, 3 }, { 4, 6 }, { 5, 7 }, { 0, 4 }, { 1, 5 }, { 2, 6 }, { 3, 7 } };
            var lines = new List<Curve>();
            for (int i = 0; i < edges.GetLength(0); i++)
            {
                if (c[edges[i, 0]].DistanceTo(c[edges[i, 1]]) > Tolerance)
                    lines.Add(Line.CreateBound(c[edges[i, 0]], c[edges[i, 1]]));
            }
            lines.DrawCurves(doc);
        }
    }
}
