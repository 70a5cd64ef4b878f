// Stands in for Revit's Autodesk.Revit.DB.RuledFace: the face swept by moving a curve along a straight direction
// (the side of an extrusion over a curve that is neither a line nor an arc). u is the curve's normalized parameter,
// v the distance along the direction.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class RuledFace : Face
    {
        private readonly Curve _curve;
        private readonly XYZ _direction;

        /// <summary>Stand-in only: the curve moved along the unit direction.</summary>
        public RuledFace(Curve curve, XYZ direction, IEnumerable<IEnumerable<Edge>> loops) : base(loops)
        {
            _curve = curve;
            _direction = direction;
        }

        /// <summary>The start of the swept curve (the stand-in's ruled faces have no degenerate ends).</summary>
        public XYZ get_Point(int index) => _curve.Evaluate(index, true);

        public Curve get_Curve(int index) => index == 0 ? _curve : _curve.CreateTransformed(Transform.CreateTranslation(_direction));

        public override XYZ Evaluate(UV params_) => _curve.Evaluate(params_.U, true) + _direction * params_.V;

        public override XYZ ComputeNormal(UV point) =>
            _curve.ComputeDerivatives(point.U, true).BasisX.CrossProduct(_direction).Normalize();

        internal override UV ParametersOf(XYZ point)
        {
            XYZ flat = point - _direction * (point - _curve.Evaluate(0, true)).DotProduct(_direction);
            IntersectionResult onCurve = _curve.Project(flat);
            return new UV(_curve.ComputeNormalizedParameter(onCurve.Parameter), (point - onCurve.XYZPoint).DotProduct(_direction));
        }

        internal override double SideOf(XYZ point)
        {
            UV uv = ParametersOf(point);
            return (point - Evaluate(uv)).DotProduct(ComputeNormal(uv));
        }

        internal override Face Transformed(Transform transform, IEnumerable<IEnumerable<Edge>> loops) =>
            new RuledFace(_curve.CreateTransformed(transform), transform.OfVector(_direction).Normalize(), loops) { Reference = Reference };
    }
}
