// Stands in for Revit's Autodesk.Revit.DB.Edge: the curve a face boundary was built from, and the (up to two) faces it bounds.
// The second face runs along the edge the other way (IsFlippedOnFace).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly Curve _curve;
        private readonly Face[] _faces = new Face[2];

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

        public bool IsFlippedOnFace(Face face) => ReferenceEquals(face, _faces[1]);

        public Face GetFace(int index) => _faces[index];

        /// <summary>The stand-in gives the edge's own reference for either end.</summary>
        public Reference GetEndPointReference(int index) => Reference;

        public IList<XYZ> Tessellate() => _curve.Tessellate();

        /// <summary>The point at a normalized parameter (0 start, 1 end) along the edge.</summary>
        public XYZ Evaluate(double param) => _curve.Evaluate(param, true);

        internal void AddFace(Face face)
        {
            if (_faces[0] == null) _faces[0] = face;
            else if (_faces[1] == null && !ReferenceEquals(_faces[0], face)) _faces[1] = face;
        }

        internal Edge Transformed(Transform transform) => new Edge(_curve.CreateTransformed(transform)) { Reference = Reference };
    }
}
