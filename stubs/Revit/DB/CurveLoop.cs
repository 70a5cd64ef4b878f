// Stands in for Revit's Autodesk.Revit.DB.CurveLoop: curves joined end to start, open or closed, with real math.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        private const double Tolerance = 1e-6;
        private readonly List<Curve> _curves = new List<Curve>();

        public CurveLoop() { }

        public static CurveLoop Create(IList<Curve> curves)
        {
            CurveLoop loop = new CurveLoop();
            foreach (Curve curve in curves) loop.Append(curve);
            return loop;
        }

        public static CurveLoop CreateViaCopy(CurveLoop original) => Create(original._curves.Select(c => c.Clone()).ToList());

        public static CurveLoop CreateViaTransform(CurveLoop loop, Transform transform) =>
            Create(loop._curves.Select(c => c.CreateTransformed(transform)).ToList());

        /// <summary>
        /// Each curve moved by the offset along (its direction x normal): outwards for a loop counter-clockwise about the
        /// normal. Neighbouring lines are cut or extended to meet again; an arc keeps its centre and changes its radius.
        /// </summary>
        public static CurveLoop CreateViaOffset(CurveLoop original, double offsetDist, XYZ normal)
        {
            List<Curve> curves = original._curves;
            int n = curves.Count;
            bool closed = !original.IsOpen();
            XYZ[] starts = new XYZ[n], ends = new XYZ[n];
            XYZ Shift(Curve c, double t) => c.ComputeDerivatives(t, true).BasisX.Normalize().CrossProduct(normal.Normalize()) * offsetDist;
            for (int i = 0; i < n; i++)
            {
                starts[i] = curves[i].GetEndPoint(0) + Shift(curves[i], 0);
                ends[i] = curves[i].GetEndPoint(1) + Shift(curves[i], 1);
            }
            for (int i = 0; i < n; i++)
            {
                int next = (i + 1) % n;
                if (next == 0 && !closed) break;
                if (curves[i] is Line a && curves[next] is Line b && a.Direction.CrossProduct(b.Direction).GetLength() > 1e-9)
                {
                    Line.CreateUnbound(starts[i], a.Direction).Intersect(Line.CreateUnbound(starts[next], b.Direction), out IntersectionResultArray r);
                    if (r != null) ends[i] = starts[next] = r.get_Item(0).XYZPoint;
                }
            }
            List<Curve> result = new List<Curve>();
            for (int i = 0; i < n; i++)
            {
                if (curves[i] is Arc arc)
                {
                    XYZ mid = arc.Evaluate(0.5, true), radial = (mid - arc.Center).Normalize();
                    result.Add(Arc.Create(starts[i], ends[i], arc.Center + radial * (arc.Radius + Shift(arc, 0.5).DotProduct(radial))));
                }
                else if (curves[i] is Line)
                    result.Add(Line.CreateBound(starts[i], ends[i]));
                else
                    result.Add(curves[i].CreateTransformed(Autodesk.Revit.DB.Transform.CreateTranslation(Shift(curves[i], 0.5))));
            }
            return Create(result);
        }

        public void Append(Curve curve)
        {
            if (_curves.Count > 0 && !_curves[^1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), Tolerance))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The curve does not start where the loop ends.");
            _curves.Add(curve);
        }

        public int NumberOfCurves() => _curves.Count;

        public double GetExactLength() => _curves.Sum(c => c.Length);

        public bool IsOpen() => _curves.Count == 0 || !_curves[^1].GetEndPoint(1).IsAlmostEqualTo(_curves[0].GetEndPoint(0), Tolerance);

        public void Flip()
        {
            List<Curve> reversed = _curves.Select(c => c.CreateReversed()).Reverse().ToList();
            _curves.Clear();
            _curves.AddRange(reversed);
        }

        public void Transform(Transform transform)
        {
            List<Curve> moved = _curves.Select(c => c.CreateTransformed(transform)).ToList();
            _curves.Clear();
            _curves.AddRange(moved);
        }

        /// <summary>The loop's points in order (tessellated), without repeating the joins.</summary>
        private List<XYZ> Points() => _curves.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).ToList();

        /// <summary>Newell's normal of the chords: its length is twice the area of the polygon through the points.</summary>
        private XYZ ChordAreaVector()
        {
            List<XYZ> p = Points();
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < p.Count; i++) sum += p[i].CrossProduct(p[(i + 1) % p.Count]);
            return sum;
        }

        /// <summary>
        /// The pieces between each arc and its chords (counter-clockwise about the arc's normal): twice their area along
        /// the arc's normal, and their centroid.
        /// </summary>
        private IEnumerable<(XYZ TwiceArea, XYZ Centroid)> ArcSegments()
        {
            foreach (Arc arc in _curves.OfType<Arc>())
            {
                IList<XYZ> t = arc.Tessellate();
                for (int i = 0; i + 1 < t.Count; i++)
                {
                    double theta = (t[i] - arc.Center).AngleTo(t[i + 1] - arc.Center), r = arc.Radius;
                    double twiceArea = r * r * (theta - Math.Sin(theta));
                    if (twiceArea < 1e-15) continue;
                    XYZ bisector = ((t[i] + t[i + 1]) / 2 - arc.Center).Normalize();
                    double distance = 4 * r * Math.Pow(Math.Sin(theta / 2), 3) / (3 * (theta - Math.Sin(theta)));
                    yield return (arc.Normal * twiceArea, arc.Center + bisector * distance);
                }
            }
        }

        /// <summary>Its length is twice the area the loop encloses (arcs counted exactly).</summary>
        private XYZ AreaVector() => ArcSegments().Aggregate(ChordAreaVector(), (sum, s) => sum + s.TwiceArea);

        public bool HasPlane()
        {
            List<XYZ> points = Points();
            XYZ normal = AreaVector();
            if (points.Count < 3) return false;
            if (normal.GetLength() < 1e-12)
            {
                // A straight run of curves: a plane exists only if they are lines on one line.
                return false;
            }
            normal = normal.Normalize();
            return points.All(p => Math.Abs((p - points[0]).DotProduct(normal)) < Tolerance);
        }

        /// <summary>The loop's plane: origin at its first point, XVec along its first curve, normal counter-clockwise to it.</summary>
        public Plane GetPlane()
        {
            if (!HasPlane()) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve loop is not planar.");
            XYZ normal = AreaVector().Normalize();
            XYZ origin = _curves[0].GetEndPoint(0);
            XYZ x = _curves[0].ComputeDerivatives(0, true).BasisX;
            x = (x - normal * x.DotProduct(normal)).Normalize();
            return Plane.CreateByOriginAndBasis(origin, x, normal.CrossProduct(x));
        }

        public bool IsCounterclockwise(XYZ normal) => AreaVector().DotProduct(normal) > 0;

        /// <summary>Four lines in the plane, each at right angles to the next, closing the loop.</summary>
        public bool IsRectangular(Plane plane)
        {
            if (_curves.Count != 4 || IsOpen() || _curves.Any(c => !(c is Line))) return false;
            for (int i = 0; i < 4; i++)
            {
                Line a = (Line)_curves[i], b = (Line)_curves[(i + 1) % 4];
                if (Math.Abs(a.Direction.DotProduct(b.Direction)) > 1e-9 || Math.Abs(a.Direction.DotProduct(plane.Normal)) > 1e-9) return false;
            }
            return Math.Abs((_curves[0].GetEndPoint(0) - plane.Origin).DotProduct(plane.Normal)) < Tolerance;
        }

        public double GetRectangularWidth(Plane plane) => IsRectangular(plane) ? _curves[0].Length : throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve loop is not rectangular.");

        public double GetRectangularHeight(Plane plane) => IsRectangular(plane) ? _curves[1].Length : throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve loop is not rectangular.");

        internal double Area() => AreaVector().GetLength() / 2;

        /// <summary>The centre of the area the loop encloses (for a planar loop; arcs counted exactly).</summary>
        internal XYZ AreaCentroid()
        {
            List<XYZ> p = Points();
            XYZ n = AreaVector();
            if (n.GetLength() < 1e-12) return p.Aggregate(XYZ.Zero, (s, q) => s + q) / Math.Max(1, p.Count);
            n = n.Normalize();
            XYZ sum = XYZ.Zero;
            double total = 0;
            for (int i = 1; i + 1 < p.Count; i++)
            {
                double a = (p[i] - p[0]).CrossProduct(p[i + 1] - p[0]).DotProduct(n);
                sum += (p[0] + p[i] + p[i + 1]) / 3 * a;
                total += a;
            }
            foreach ((XYZ twiceArea, XYZ centroid) in ArcSegments())
            {
                double a = twiceArea.DotProduct(n);
                sum += centroid * a;
                total += a;
            }
            return sum / total;
        }

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The closed loop around the curve: the curve offset by half the thickness to either side (in the plane normal to the vector), joined at the ends.</summary>
        public static CurveLoop CreateViaThicken(Curve pCurve, double thickness, XYZ normal)
        {
            Curve side1 = pCurve.CreateOffset(thickness / 2, normal);
            Curve side2 = pCurve.CreateOffset(-thickness / 2, normal).CreateReversed();
            return Create(new List<Curve> { side1, Line.CreateBound(side1.GetEndPoint(1), side2.GetEndPoint(0)), side2, Line.CreateBound(side2.GetEndPoint(1), side1.GetEndPoint(0)) });
        }

    }
}
