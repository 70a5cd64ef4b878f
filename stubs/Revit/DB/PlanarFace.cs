// Stands in for Revit's Autodesk.Revit.DB.PlanarFace: a flat face, (u, v) measured from Origin along XVector and YVector.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        /// <summary>Stand-in only: a flat face on the plane through origin spanned by xVector and yVector (unit, perpendicular).</summary>
        public PlanarFace(XYZ origin, XYZ xVector, XYZ yVector, IEnumerable<IEnumerable<Edge>> loops) : base(loops)
        {
            Origin = origin;
            XVector = xVector;
            YVector = yVector;
        }

        public XYZ Origin { get; }

        public XYZ XVector { get; }

        public XYZ YVector { get; }

        public XYZ FaceNormal => XVector.CrossProduct(YVector);

        public override XYZ Evaluate(UV params_) => Origin + XVector * params_.U + YVector * params_.V;

        public override XYZ ComputeNormal(UV point) => FaceNormal;

        internal override UV ParametersOf(XYZ point) => new UV((point - Origin).DotProduct(XVector), (point - Origin).DotProduct(YVector));

        internal override double SideOf(XYZ point) => (point - Origin).DotProduct(FaceNormal);

        internal override Face Transformed(Transform transform, IEnumerable<IEnumerable<Edge>> loops) =>
            new PlanarFace(transform.OfPoint(Origin), transform.OfVector(XVector).Normalize(), transform.OfVector(YVector).Normalize(), loops) { Reference = Reference };
    }
}
