// Stands in for Revit's Autodesk.Revit.DB.Ellipse: an elliptical arc (or, unbound, the whole ellipse), with real math.
// The raw parameter is the angle t of Center + RadiusX cos t XDirection + RadiusY sin t YDirection.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Unlike Revit, CreateCurve only normalizes the axes and checks neither that they are
    /// orthogonal nor that the radii are positive.
    /// </summary>
    public class Ellipse : Curve
    {
        private Ellipse(XYZ center, double radiusX, double radiusY, XYZ xDirection, XYZ yDirection, double start, double end)
        {
            Center = center;
            RadiusX = radiusX;
            RadiusY = radiusY;
            XDirection = xDirection;
            YDirection = yDirection;
            bool full = end - start >= 2 * Math.PI - 1e-9;
            SetBounds(start, full ? start + 2 * Math.PI : end, !full);
        }

        public XYZ Center { get; }

        public double RadiusX { get; }

        public double RadiusY { get; }

        public XYZ XDirection { get; }

        public XYZ YDirection { get; }

        public XYZ Normal => XDirection.CrossProduct(YDirection);

        public static Curve CreateCurve(XYZ center, double xRadius, double yRadius, XYZ xAxis, XYZ yAxis, double startParameter, double endParameter) =>
            new Ellipse(center, xRadius, yRadius, xAxis.Normalize(), yAxis.Normalize(), startParameter, endParameter);

        public override void MakeUnbound() => SetBounds(GetEndParameter(0), GetEndParameter(0) + 2 * Math.PI, false);

        protected override XYZ PointAt(double t) => Center + XDirection * (RadiusX * Math.Cos(t)) + YDirection * (RadiusY * Math.Sin(t));

        protected override XYZ TangentAt(double t) => XDirection * (-RadiusX * Math.Sin(t)) + YDirection * (RadiusY * Math.Cos(t));

        protected override XYZ CurvatureAt(double t) => XDirection * (-RadiusX * Math.Cos(t)) + YDirection * (-RadiusY * Math.Sin(t));

        protected override Curve Copy()
        {
            Ellipse e = new Ellipse(Center, RadiusX, RadiusY, XDirection, YDirection, GetEndParameter(0), GetEndParameter(1));
            if (!IsBound) e.MakeUnbound();
            return e;
        }

        protected override Curve Transformed(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection), y = transform.OfVector(YDirection);
            Ellipse e = new Ellipse(transform.OfPoint(Center), RadiusX * x.GetLength(), RadiusY * y.GetLength(), x.Normalize(), y.Normalize(), GetEndParameter(0), GetEndParameter(1));
            if (!IsBound) e.MakeUnbound();
            return e;
        }
    }
}
