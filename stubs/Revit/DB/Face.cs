// Stands in for Revit's Autodesk.Revit.DB.Face: a surface bounded by the edge loops it was built from.
// Each kind gives its point, normal and (u, v) of a point; inside/outside is told by the loops drawn in (u, v).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        protected Face(IEnumerable<IEnumerable<Edge>> loops)
        {
            EdgeLoops = new EdgeArrayArray();
            foreach (IEnumerable<Edge> loop in loops ?? Enumerable.Empty<IEnumerable<Edge>>())
            {
                List<Edge> edges = loop.ToList();
                EdgeArray array = new EdgeArray();
                bool[] flipped = Chain(edges.Select(e => e.AsCurve()).ToList());
                for (int i = 0; i < edges.Count; i++)
                {
                    edges[i].AddFace(this, flipped[i]);
                    array.Append(edges[i]);
                }
                EdgeLoops.Append(array);
            }
        }

        /// <summary>Which curves of a loop must be walked backwards for each to start where the one before ends.</summary>
        private static bool[] Chain(List<Curve> curves)
        {
            bool[] flipped = new bool[curves.Count];
            if (curves.Count < 2 || curves.Any(c => !c.IsBound)) return flipped;
            bool Near(XYZ a, XYZ b) => a.DistanceTo(b) < 1e-6;
            Curve second = curves[1];
            flipped[0] = !(Near(curves[0].GetEndPoint(1), second.GetEndPoint(0)) || Near(curves[0].GetEndPoint(1), second.GetEndPoint(1)));
            XYZ current = curves[0].GetEndPoint(flipped[0] ? 0 : 1);
            for (int i = 1; i < curves.Count; i++)
            {
                flipped[i] = !Near(curves[i].GetEndPoint(0), current);
                current = curves[i].GetEndPoint(flipped[i] ? 0 : 1);
            }
            return flipped;
        }

        public EdgeArrayArray EdgeLoops { get; }

        /// <summary>Stand-in only: a reference to the face, for dimensions; null unless set.</summary>
        public Reference Reference { get; set; }

        public bool OrientationMatchesSurfaceOrientation => true;

        public abstract XYZ Evaluate(UV params_);

        public abstract XYZ ComputeNormal(UV point);

        /// <summary>The (u, v) of the surface point nearest the given point.</summary>
        internal abstract UV ParametersOf(XYZ point);

        /// <summary>Zero on the surface, positive on the side the normal points to.</summary>
        internal abstract double SideOf(XYZ point);

        /// <summary>The same face mapped through a transform, bounded by the given (already mapped) edges.</summary>
        internal abstract Face Transformed(Transform transform, IEnumerable<IEnumerable<Edge>> loops);

        /// <summary>Area of the loops (outer loop less holes), measured on their tessellation.</summary>
        public virtual double Area
        {
            get
            {
                List<double> areas = LoopPolygons().Select(p => Math.Abs(SignedArea(p))).OrderByDescending(a => a).ToList();
                return areas.Count == 0 ? 0 : areas[0] - areas.Skip(1).Sum();
            }
        }

        /// <summary>Origin: the point; BasisX and BasisY: the derivatives along u and v; BasisZ: the normal.</summary>
        public Transform ComputeDerivatives(UV point)
        {
            const double h = 1e-6;
            XYZ du = (Evaluate(new UV(point.U + h, point.V)) - Evaluate(new UV(point.U - h, point.V))) / (2 * h);
            XYZ dv = (Evaluate(new UV(point.U, point.V + h)) - Evaluate(new UV(point.U, point.V - h))) / (2 * h);
            return Transform.CreateBasis(Evaluate(point), du, dv, ComputeNormal(point));
        }

        public BoundingBoxUV GetBoundingBox()
        {
            List<UV> uvs = LoopPolygons().SelectMany(p => p).ToList();
            if (uvs.Count == 0) return new BoundingBoxUV();
            return new BoundingBoxUV(uvs.Min(p => p.U), uvs.Min(p => p.V), uvs.Max(p => p.U), uvs.Max(p => p.V));
        }

        /// <summary>Inside the outer loop and outside every hole (even-odd rule on the loops in (u, v)).</summary>
        public bool IsInside(UV point)
        {
            bool inside = false;
            foreach (List<UV> polygon in LoopPolygons())
                for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
                    if ((polygon[i].V > point.V) != (polygon[j].V > point.V)
                        && point.U < (polygon[j].U - polygon[i].U) * (point.V - polygon[i].V) / (polygon[j].V - polygon[i].V) + polygon[i].U)
                        inside = !inside;
            return inside || LoopPolygons().Any(p => OnBoundary(p, point));
        }

        /// <summary>The nearest surface point, or null when it falls outside the face.</summary>
        public IntersectionResult Project(XYZ point)
        {
            UV uv = ParametersOf(point);
            if (!IsInside(uv)) return null;
            XYZ onFace = Evaluate(uv);
            return new IntersectionResult(onFace, 0, onFace.DistanceTo(point)) { UVPoint = uv };
        }

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out IntersectionResultArray _);

        /// <summary>
        /// Where the curve crosses the face: sign changes of SideOf along the curve, refined by bisection and kept when
        /// inside the loops. A curve lying in the face gives Subset.
        /// </summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = null;
            const double tol = 1e-9;
            double t0, t1;
            if (curve.IsBound) { t0 = curve.GetEndParameter(0); t1 = curve.GetEndParameter(1); }
            else if (curve is Line) { t0 = -1e4; t1 = 1e4; }
            else { t0 = curve.GetEndParameter(0); t1 = curve.GetEndParameter(1); }
            int n = curve is Line ? 1 : 64;
            List<double> ts = Enumerable.Range(0, n + 1).Select(i => t0 + (t1 - t0) * i / n).ToList();
            if (ts.All(t => Math.Abs(SideOf(curve.Evaluate(t, false))) < 1e-6))
                return ts.Any(t => IsInside(ParametersOf(curve.Evaluate(t, false)))) ? SetComparisonResult.Subset : SetComparisonResult.Disjoint;
            List<double> roots = new List<double>();
            for (int i = 0; i < n; i++)
            {
                double a = ts[i], b = ts[i + 1], fa = SideOf(curve.Evaluate(a, false)), fb = SideOf(curve.Evaluate(b, false));
                if (Math.Abs(fa) < tol) { roots.Add(a); continue; }
                if (i == n - 1 && Math.Abs(fb) < tol) { roots.Add(b); continue; }
                if (fa * fb > 0) continue;
                if (curve is Line) { roots.Add(a + (b - a) * fa / (fa - fb)); continue; }
                for (int k = 0; k < 60; k++)
                {
                    double m = (a + b) / 2, fm = SideOf(curve.Evaluate(m, false));
                    if (fa * fm <= 0) { b = m; fb = fm; } else { a = m; fa = fm; }
                }
                roots.Add((a + b) / 2);
            }
            foreach (double t in roots)
            {
                XYZ p = curve.Evaluate(t, false);
                UV uv = ParametersOf(p);
                if (!IsInside(uv)) continue;
                results ??= new IntersectionResultArray();
                results.Append(new IntersectionResult(p, t, 0) { UVPoint = uv });
            }
            return results == null ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }

        /// <summary>The stand-in has no surface-surface intersection: faces are reported as not meeting.</summary>
        public FaceIntersectionFaceResult Intersect(Face face, out Curve result)
        {
            result = null;
            return FaceIntersectionFaceResult.NonIntersecting;
        }

        /// <summary>A fan of triangles over the outer loop's tessellation: its vertices are the loop points.</summary>
        public Mesh Triangulate() => new Mesh(LoopPoints().FirstOrDefault() ?? new List<XYZ>());

        public Mesh Triangulate(double levelOfDetail) => Triangulate();

        internal List<List<XYZ>> LoopPoints() =>
            EdgeLoops.Cast<EdgeArray>().Select(loop =>
            {
                List<XYZ> points = new List<XYZ>();
                foreach (Edge edge in loop)
                {
                    IList<XYZ> t = edge.AsCurveFollowingFace(this).Tessellate();
                    points.AddRange(t.Take(t.Count - 1));
                }
                return points;
            }).Where(p => p.Count > 0).ToList();

        private List<List<UV>> LoopPolygons() => LoopPoints().Select(l => l.Select(ParametersOf).ToList()).ToList();

        private static double SignedArea(List<UV> p)
        {
            double sum = 0;
            for (int i = 0, j = p.Count - 1; i < p.Count; j = i++) sum += p[j].U * p[i].V - p[i].U * p[j].V;
            return sum / 2;
        }

        private static bool OnBoundary(List<UV> p, UV point)
        {
            for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
            {
                UV a = p[j], b = p[i];
                double len = a.DistanceTo(b);
                if (len < 1e-12) continue;
                double cross = ((b.U - a.U) * (point.V - a.V) - (b.V - a.V) * (point.U - a.U)) / len;
                double along = ((b.U - a.U) * (point.U - a.U) + (b.V - a.V) * (point.V - a.V)) / len;
                if (Math.Abs(cross) < 1e-9 && along >= -1e-9 && along <= len + 1e-9) return true;
            }
            return false;
        }

        /// <summary>Stand-in only: the face's material, invalid unless set.</summary>
        public ElementId MaterialElementId { get; set; } = ElementId.InvalidElementId;

    }
}
