// Stands in for Revit's Autodesk.Revit.DB.Solid: the faces and edges it was built from, with the volume and
// centroid worked out when it was made (see GeometryCreationUtilities). There is no geometry kernel.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        private readonly XYZ _centroid;

        internal Solid(IEnumerable<Face> faces, IEnumerable<Edge> edges, double volume, XYZ centroid)
        {
            Faces = new FaceArray();
            foreach (Face face in faces) Faces.Append(face);
            Edges = new EdgeArray();
            foreach (Edge edge in edges) Edges.Append(edge);
            Volume = volume;
            _centroid = centroid;
        }

        public FaceArray Faces { get; }

        public EdgeArray Edges { get; }

        public double Volume { get; }

        public double SurfaceArea => Faces.Sum(f => f.Area);

        public XYZ ComputeCentroid() => _centroid ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("The solid is empty.");

        /// <summary>The box around the edges' tessellation, with an identity transform.</summary>
        public BoundingBoxXYZ GetBoundingBox()
        {
            List<XYZ> points = Edges.Cast<Edge>().SelectMany(e => e.Tessellate()).ToList();
            if (points.Count == 0) return new BoundingBoxXYZ();
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
            };
        }

        /// <summary>
        /// The pieces of the curve inside (or outside) the solid: the curve is cut where it crosses the faces, and each piece
        /// is kept or dropped by whether its middle is inside (a ray from it crosses the faces an odd number of times).
        /// </summary>
        public SolidCurveIntersection IntersectWithCurve(Curve curve, SolidCurveIntersectionOptions options)
        {
            bool wantInside = options == null || options.ResultType == SolidCurveIntersectionMode.CurveSegmentsInside;
            double t0 = curve.GetEndParameter(0), t1 = curve.GetEndParameter(1);
            List<double> cuts = new List<double> { t0, t1 };
            foreach (Face face in Faces)
                if (face.Intersect(curve, out IntersectionResultArray results) == SetComparisonResult.Overlap)
                    foreach (IntersectionResult r in results) cuts.Add(r.Parameter);
            cuts = cuts.Where(t => t >= t0 && t <= t1).OrderBy(t => t).ToList();
            List<Curve> pieces = new List<Curve>();
            for (int i = 0; i + 1 < cuts.Count; i++)
            {
                if (cuts[i + 1] - cuts[i] < 1e-9) continue;
                if (IsInside(curve.Evaluate((cuts[i] + cuts[i + 1]) / 2, false)) != wantInside) continue;
                Curve piece = curve.Clone();
                piece.MakeBound(cuts[i], cuts[i + 1]);
                pieces.Add(piece);
            }
            return new SolidCurveIntersection(pieces);
        }

        internal bool IsInside(XYZ point)
        {
            Line ray = Line.CreateBound(point, point + new XYZ(0.5773, 0.5779, 0.5768) * 1e4);
            int crossings = 0;
            foreach (Face face in Faces)
                if (face.Intersect(ray, out IntersectionResultArray results) == SetComparisonResult.Overlap)
                    crossings += results.Size;
            return crossings % 2 == 1;
        }

        internal Solid Transformed(Transform transform)
        {
            Dictionary<Edge, Edge> edges = Edges.Cast<Edge>().ToDictionary(e => e, e => e.Transformed(transform));
            Edge Map(Edge e) => edges.TryGetValue(e, out Edge mapped) ? mapped : edges[e] = e.Transformed(transform);
            List<Face> faces = Faces.Select(f => f.Transformed(transform, f.EdgeLoops.Cast<EdgeArray>().Select(l => l.Cast<Edge>().Select(Map).ToList()).ToList())).ToList();
            double scale = Math.Abs(transform.Determinant);
            return new Solid(faces, edges.Values, Volume * scale, _centroid == null ? null : transform.OfPoint(_centroid));
        }
    }
}
