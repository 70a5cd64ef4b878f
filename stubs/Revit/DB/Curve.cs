// Stands in for Revit's Autodesk.Revit.DB.Curve: a parametric curve, bound between two parameters or unbound.
// Each kind gives its point and first two derivatives at a raw parameter; the rest is worked out here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        private double _start;
        private double _end;

        public bool IsBound { get; private set; }

        /// <summary>Arcs and ellipses repeat after Period; lines and splines do not.</summary>
        public bool IsCyclic => this is Arc || this is Ellipse;

        public double Period => IsCyclic ? 2 * Math.PI : 0;

        /// <summary>A whole circle or ellipse, or a bound curve ending where it starts.</summary>
        public bool IsClosed => IsCyclic && !IsBound || IsBound && GetEndPoint(0).IsAlmostEqualTo(GetEndPoint(1));

        /// <summary>Stand-in only: a reference to the curve, for dimensions; null unless set.</summary>
        public Reference Reference { get; set; }

        /// <summary>Stand-in only: the references at the two ends (none unless set).</summary>
        public Reference[] EndPointReferences { get; } = new Reference[2];

        public Reference GetEndPointReference(int index) => EndPointReferences[index];

        /// <summary>Raw parameters of the ends of a bound curve.</summary>
        public double GetEndParameter(int index) => index == 0 ? _start : _end;

        protected void SetBounds(double start, double end, bool isBound)
        {
            _start = start;
            _end = end;
            IsBound = isBound;
        }

        /// <summary>Point at a raw parameter.</summary>
        protected abstract XYZ PointAt(double t);

        /// <summary>First derivative at a raw parameter.</summary>
        protected abstract XYZ TangentAt(double t);

        /// <summary>Second derivative at a raw parameter.</summary>
        protected abstract XYZ CurvatureAt(double t);

        /// <summary>The same curve, for another copy to be bounded or moved.</summary>
        protected abstract Curve Copy();

        /// <summary>A copy of the curve mapped through a transform (parameters kept).</summary>
        protected abstract Curve Transformed(Transform transform);

        public virtual XYZ GetEndPoint(int index)
        {
            if (!IsBound) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve is unbound.");
            return PointAt(GetEndParameter(index));
        }

        public virtual double Length => IsBound ? LengthBetween(_start, _end) : double.PositiveInfinity;

        public double ApproximateLength => Length;

        protected virtual double LengthBetween(double t0, double t1)
        {
            // Simpson's rule on the speed; the line and the arc give exact lengths instead.
            const int n = 200;
            double h = (t1 - t0) / n, sum = 0;
            for (int i = 0; i <= n; i++)
            {
                double w = i == 0 || i == n ? 1 : i % 2 == 1 ? 4 : 2;
                sum += w * TangentAt(t0 + i * h).GetLength();
            }
            return Math.Abs(sum * h / 3);
        }

        public double ComputeRawParameter(double normalizedParameter) => _start + normalizedParameter * (_end - _start);

        public double ComputeNormalizedParameter(double rawParameter) => (rawParameter - _start) / (_end - _start);

        public XYZ Evaluate(double parameter, bool normalized) => PointAt(normalized ? ComputeRawParameter(parameter) : parameter);

        /// <summary>Origin: the point; BasisX: first derivative; BasisY: second derivative; BasisZ: their cross product.</summary>
        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double t = normalized ? ComputeRawParameter(parameter) : parameter;
            XYZ d1 = TangentAt(t), d2 = CurvatureAt(t);
            if (normalized)
            {
                double k = _end - _start;
                d1 = d1 * k;
                d2 = d2 * (k * k);
            }
            return Transform.CreateBasis(PointAt(t), d1, d2, d1.CrossProduct(d2));
        }

        public bool IsInside(double parameter) => !IsBound || (parameter >= _start - 1e-9 && parameter <= _end + 1e-9);

        public void MakeBound(double startParameter, double endParameter) => SetBounds(startParameter, endParameter, true);

        public virtual void MakeUnbound() => SetBounds(_start, _end, false);

        public Curve Clone() => Copy();

        public Curve CreateTransformed(Transform transform) => Transformed(transform);

        public virtual Curve CreateReversed()
        {
            List<XYZ> points = Tessellate().ToList();
            points.Reverse();
            return HermiteSpline.Create(points, false);
        }

        /// <summary>Points along the curve: the ends and enough points between for a small chord error.</summary>
        public virtual IList<XYZ> Tessellate()
        {
            int n = TessellationCount();
            return Enumerable.Range(0, n + 1).Select(i => PointAt(_start + (_end - _start) * i / n)).ToList();
        }

        protected virtual int TessellationCount() => 32;

        /// <summary>The nearest point of the curve (searched on samples, then refined by Newton steps; an unbound periodic curve is searched over one period).</summary>
        public virtual IntersectionResult Project(XYZ point)
        {
            double lo = _start, hi = _end;
            const int n = 64;
            double best = lo, bestDistance = double.MaxValue;
            for (int i = 0; i <= n; i++)
            {
                double t = lo + (hi - lo) * i / n;
                double d = PointAt(t).DistanceTo(point);
                if (d < bestDistance) { bestDistance = d; best = t; }
            }
            for (int k = 0; k < 50; k++)
            {
                XYZ d1 = TangentAt(best), d2 = CurvatureAt(best), r = PointAt(best) - point;
                double f = r.DotProduct(d1), df = d1.DotProduct(d1) + r.DotProduct(d2);
                if (Math.Abs(df) < 1e-15) break;
                double next = Math.Max(lo, Math.Min(hi, best - f / df));
                if (Math.Abs(next - best) < 1e-12) { best = next; break; }
                best = next;
            }
            XYZ p = PointAt(best);
            return new IntersectionResult(p, best, p.DistanceTo(point));
        }

        public double Distance(XYZ point) => Project(point).Distance;

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out IntersectionResultArray _);

        /// <summary>
        /// Crossing points with another curve: each curve is split into chords, crossing chords are refined
        /// by Newton steps. Curves lying on each other give Equal (same ends) or Overlap.
        /// </summary>
        public virtual SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            const double tol = 1e-9;
            if (this is Line a && curve is Line b)
                return LineIntersect(a, b, out resultArray);
            if (this is Line la && curve is Arc arcB)
                return LineArcIntersect(la, arcB, false, out resultArray);
            if (this is Arc ac && curve is Line al)
                return LineArcIntersect(al, ac, true, out resultArray);
            List<XYZ> found = new List<XYZ>();
            IList<XYZ> pa = Chords(this), pb = Chords(curve);
            for (int i = 0; i + 1 < pa.Count; i++)
                for (int j = 0; j + 1 < pb.Count; j++)
                {
                    if (pa[i].DistanceTo(pa[i + 1]) < 1e-12 || pb[j].DistanceTo(pb[j + 1]) < 1e-12) continue;
                    Line ca = Line.CreateChord(pa[i], pa[i + 1]), cb = Line.CreateChord(pb[j], pb[j + 1]);
                    if (LineIntersect(ca, cb, out IntersectionResultArray r, 1e-6) != SetComparisonResult.Overlap) continue;
                    XYZ guess = r.get_Item(0).XYZPoint;
                    for (int k = 0; k < 20; k++)
                    {
                        XYZ onA = Project(guess).XYZPoint, onB = curve.Project(onA).XYZPoint;
                        if (onA.DistanceTo(onB) < tol) { guess = onB; break; }
                        guess = (onA + onB) / 2;
                    }
                    if (Project(guess).Distance < 1e-6 && curve.Project(guess).Distance < 1e-6 && !found.Any(f => f.DistanceTo(guess) < 1e-6))
                        found.Add(guess);
                }
            if (found.Count == 0) return SetComparisonResult.Disjoint;
            resultArray = new IntersectionResultArray();
            foreach (XYZ p in found)
                resultArray.Append(new IntersectionResult(p, Project(p).Parameter, 0) { UVPoint = new UV(Project(p).Parameter, curve.Project(p).Parameter) });
            return SetComparisonResult.Overlap;
        }

        /// <summary>The tessellation, or for an unbound line a long piece of it.</summary>
        private static IList<XYZ> Chords(Curve curve) =>
            curve is Line line && !line.IsBound ? new List<XYZ> { line.Origin - line.Direction * 1e4, line.Origin + line.Direction * 1e4 } : curve.Tessellate();

        /// <summary>Where a line meets an arc: through the arc's plane, or (lying in it) on the circle; kept when on both.</summary>
        private static SetComparisonResult LineArcIntersect(Line line, Arc arc, bool arcFirst, out IntersectionResultArray resultArray)
        {
            const double tol = 1e-6;
            resultArray = null;
            XYZ n = arc.Normal, d = line.Direction, w = line.Origin - arc.Center;
            List<double> ts = new List<double>();
            if (Math.Abs(d.DotProduct(n)) > 1e-9)
                ts.Add(-n.DotProduct(w) / d.DotProduct(n));
            else if (Math.Abs(n.DotProduct(w)) <= tol)
            {
                double b = w.DotProduct(d), c = w.DotProduct(w) - arc.Radius * arc.Radius, disc = b * b - c;
                if (disc >= -tol)
                {
                    double root = Math.Sqrt(Math.Max(0, disc));
                    ts.Add(-b - root);
                    if (root > 1e-9) ts.Add(-b + root);
                }
            }
            foreach (double t in ts)
            {
                if (line.IsBound && (t < line.GetEndParameter(0) - tol || t > line.GetEndParameter(1) + tol)) continue;
                XYZ p = line.Origin + d * t;
                IntersectionResult onArc = arc.Project(p);
                if (onArc.Distance > tol) continue;
                resultArray ??= new IntersectionResultArray();
                resultArray.Append(arcFirst
                    ? new IntersectionResult(p, onArc.Parameter, 0) { UVPoint = new UV(onArc.Parameter, t) }
                    : new IntersectionResult(p, t, 0) { UVPoint = new UV(t, onArc.Parameter) });
            }
            return resultArray == null ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }

        private static SetComparisonResult LineIntersect(Line a, Line b, out IntersectionResultArray resultArray, double tol = 1e-6)
        {
            resultArray = null;
            XYZ d1 = a.Direction, d2 = b.Direction, w = a.Origin - b.Origin;
            XYZ n = d1.CrossProduct(d2);
            if (n.GetLength() < 1e-9)
            {
                // Parallel: on the same line they overlap where their ranges share more than a point.
                if (w.CrossProduct(d2).GetLength() > tol) return SetComparisonResult.Disjoint;
                if (!a.IsBound || !b.IsBound)
                    return a.IsBound == b.IsBound ? SetComparisonResult.Equal : a.IsBound ? SetComparisonResult.Subset : SetComparisonResult.Superset;
                double s0 = (b.GetEndPoint(0) - a.Origin).DotProduct(d1), s1 = (b.GetEndPoint(1) - a.Origin).DotProduct(d1);
                double lo = Math.Max(0, Math.Min(s0, s1)), hi = Math.Min(a.Length, Math.Max(s0, s1));
                if (hi < lo - tol) return SetComparisonResult.Disjoint;
                if (Math.Abs(hi - lo) <= tol)
                {
                    XYZ p = a.Origin + d1 * lo;
                    resultArray = new IntersectionResultArray();
                    resultArray.Append(new IntersectionResult(p, lo, 0) { UVPoint = new UV(lo, (p - b.Origin).DotProduct(d2)) });
                    return SetComparisonResult.Overlap;
                }
                bool same = (a.GetEndPoint(0).IsAlmostEqualTo(b.GetEndPoint(0)) && a.GetEndPoint(1).IsAlmostEqualTo(b.GetEndPoint(1)))
                            || (a.GetEndPoint(0).IsAlmostEqualTo(b.GetEndPoint(1)) && a.GetEndPoint(1).IsAlmostEqualTo(b.GetEndPoint(0)));
                if (same) return SetComparisonResult.Equal;
                if (lo <= tol && hi >= a.Length - tol) return SetComparisonResult.Subset;
                if (lo - Math.Min(s0, s1) <= tol && Math.Max(s0, s1) - hi <= tol) return SetComparisonResult.Superset;
                // Partly along each other: the results are the two ends of the shared piece.
                resultArray = new IntersectionResultArray();
                foreach (double s in new[] { lo, hi })
                {
                    XYZ p = a.Origin + d1 * s;
                    resultArray.Append(new IntersectionResult(p, s, 0) { UVPoint = new UV(s, (p - b.Origin).DotProduct(d2)) });
                }
                return SetComparisonResult.Overlap;
            }
            // Skew or crossing: nearest points of the two lines.
            double dd = d1.DotProduct(d2), e1 = d1.DotProduct(w), e2 = d2.DotProduct(w), den = 1 - dd * dd;
            double t1 = (dd * e2 - e1) / den, t2 = (e2 - dd * e1) / den;
            XYZ p1 = a.Origin + d1 * t1, p2 = b.Origin + d2 * t2;
            if (p1.DistanceTo(p2) > tol) return SetComparisonResult.Disjoint;
            if (a.IsBound && (t1 < -tol || t1 > a.Length + tol)) return SetComparisonResult.Disjoint;
            if (b.IsBound && (t2 < -tol || t2 > b.Length + tol)) return SetComparisonResult.Disjoint;
            resultArray = new IntersectionResultArray();
            resultArray.Append(new IntersectionResult(p1, t1, 0) { UVPoint = new UV(t1, t2) });
            return SetComparisonResult.Overlap;
        }
    

        /// <summary>The curve moved in its plane by the distance along (its direction x the reference vector).</summary>
        public Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            if (this is Arc arc)
            {
                XYZ mid = arc.Evaluate(0.5, true), radial = (mid - arc.Center).Normalize();
                XYZ shift = arc.ComputeDerivatives(0.5, true).BasisX.Normalize().CrossProduct(referenceVector.Normalize()) * offsetDist;
                double radius = arc.Radius + shift.DotProduct(radial);
                return arc.IsBound
                    ? Arc.Create(arc.Center + (arc.GetEndPoint(0) - arc.Center).Normalize() * radius, arc.Center + (arc.GetEndPoint(1) - arc.Center).Normalize() * radius, arc.Center + radial * radius)
                    : Arc.Create(arc.Center, radius, 0, 2 * Math.PI, arc.XDirection, arc.YDirection);
            }
            XYZ d = ComputeDerivatives(0.5, true).BasisX.Normalize().CrossProduct(referenceVector.Normalize()) * offsetDist;
            return CreateTransformed(Transform.CreateTranslation(d));
        }
    }
}
