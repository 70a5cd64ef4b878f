// Stands in for Revit's Autodesk.Revit.DB.CylindricalFace: part of a cylinder; u is the angle from get_Radius(0)
// towards get_Radius(1), v the distance along Axis from Origin. The normal points away from the axis.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CylindricalFace : Face
    {
        private readonly XYZ _radius0;
        private readonly XYZ _radius1;

        /// <summary>Stand-in only: a cylinder about the axis through origin; radius0 and radius1 are perpendicular, of the radius's length.</summary>
        public CylindricalFace(XYZ origin, XYZ axis, XYZ radius0, XYZ radius1, IEnumerable<IEnumerable<Edge>> loops) : base(loops)
        {
            Origin = origin;
            Axis = axis;
            _radius0 = radius0;
            _radius1 = radius1;
        }

        public XYZ Origin { get; }

        public XYZ Axis { get; }

        public XYZ get_Radius(int index) => index == 0 ? _radius0 : _radius1;

        private double R => _radius0.GetLength();

        /// <summary>(u, v) areas are angle times length: times the radius they are lengths squared.</summary>
        public override double Area => base.Area * R;

        public override XYZ Evaluate(UV params_) => Origin + _radius0 * Math.Cos(params_.U) + _radius1 * Math.Sin(params_.U) + Axis * params_.V;

        public override XYZ ComputeNormal(UV point) => ((_radius0 * Math.Cos(point.U) + _radius1 * Math.Sin(point.U)) / R).Normalize();

        internal override UV ParametersOf(XYZ point)
        {
            XYZ v = point - Origin;
            double u = Math.Atan2(v.DotProduct(_radius1.Normalize()), v.DotProduct(_radius0.Normalize()));
            return new UV(u < -1e-9 ? u + 2 * Math.PI : u, v.DotProduct(Axis));
        }

        internal override double SideOf(XYZ point)
        {
            XYZ v = point - Origin;
            return (v - Axis * v.DotProduct(Axis)).GetLength() - R;
        }

        internal override Face Transformed(Transform transform, IEnumerable<IEnumerable<Edge>> loops) =>
            new CylindricalFace(transform.OfPoint(Origin), transform.OfVector(Axis).Normalize(), transform.OfVector(_radius0), transform.OfVector(_radius1), loops) { Reference = Reference };
    }
}
