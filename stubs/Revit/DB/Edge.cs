// Stands in for Revit's Autodesk.Revit.DB.Edge: the curve a face boundary was built from, and the (up to two) faces it bounds.
// A face whose loop runs along the edge the other way sees it flipped (IsFlippedOnFace).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly Curve _curve;
        private readonly List<(Face Face, bool Flipped)> _faces = new List<(Face Face, bool Flipped)>();

        /// <summary>Stand-in only: an edge along a curve, before it is given to faces.</summary>
        public Edge(Curve curve)
        {
            _curve = curve;
        }

        /// <summary>Stand-in only: a reference to the edge, for dimensions; null unless set.</summary>
        public Reference Reference { get; set; }

        public double ApproximateLength => _curve.Length;

        public Curve AsCurve() => _curve.Clone();

        public Curve AsCurveFollowingFace(Face face) => IsFlippedOnFace(face) ? _curve.CreateReversed() : _curve.Clone();

        /// <summary>Whether the face's loop runs along the edge against the edge's own direction.</summary>
        public bool IsFlippedOnFace(Face face) => _faces.Any(f => ReferenceEquals(f.Face, face) && f.Flipped);

        /// <summary>Face 0 is the one whose loop runs with the edge, face 1 the other; null when there is none.</summary>
        public Face GetFace(int index)
        {
            List<Face> ordered = _faces.OrderBy(f => f.Flipped).Select(f => f.Face).ToList();
            return index < ordered.Count ? ordered[index] : null;
        }

        /// <summary>The stand-in gives the edge's own reference for either end.</summary>
        public Reference GetEndPointReference(int index) => Reference;

        public IList<XYZ> Tessellate() => _curve.Tessellate();

        /// <summary>The point at a normalized parameter (0 start, 1 end) along the edge.</summary>
        public XYZ Evaluate(double param) => _curve.Evaluate(param, true);

        internal void AddFace(Face face, bool flipped)
        {
            if (_faces.Count < 2 && !_faces.Any(f => ReferenceEquals(f.Face, face))) _faces.Add((face, flipped));
        }

        internal Edge Transformed(Transform transform) => new Edge(_curve.CreateTransformed(transform)) { Reference = Reference };
    }
}
