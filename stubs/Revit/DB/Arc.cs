// Stands in for Revit's Autodesk.Revit.DB.Arc: a circular arc (or, unbound, a full circle), with real math.
// The raw parameter is the angle in radians from XDirection towards YDirection, counter-clockwise about Normal.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Arc : Curve
    {
        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection, double start, double end)
        {
            Center = center;
            Radius = radius;
            XDirection = xDirection;
            YDirection = yDirection;
            bool full = end - start >= 2 * Math.PI - 1e-9;
            SetBounds(start, full ? start + 2 * Math.PI : end, !full);
        }

        public XYZ Center { get; }

        public double Radius { get; }

        public XYZ XDirection { get; }

        public XYZ YDirection { get; }

        public XYZ Normal => XDirection.CrossProduct(YDirection);

        /// <summary>The arc from end0 to end1 passing through pointOnArc.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end1 - end0, b = pointOnArc - end0;
            XYZ n = a.CrossProduct(b);
            if (a.GetLength() < Line.ShortCurveTolerance || b.GetLength() < 1e-9 || (pointOnArc - end1).GetLength() < 1e-9 || n.GetLength() < 1e-9 * a.GetLength() * b.GetLength())
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("The points do not make an arc.");
            // Circumcentre of the triangle end0, end1, pointOnArc.
            XYZ center = end0 + (b.CrossProduct(n) * a.DotProduct(a) + n.CrossProduct(a) * b.DotProduct(b)) / (2 * n.DotProduct(n));
            double radius = center.DistanceTo(end0);
            XYZ x = (end0 - center).Normalize();
            XYZ normal = n.Normalize();
            XYZ y = normal.CrossProduct(x);
            double endAngle = AngleOf(end1 - center, x, y);
            if (AngleOf(pointOnArc - center, x, y) > endAngle)
            {
                y = y.Negate();
                endAngle = AngleOf(end1 - center, x, y);
            }
            return new Arc(center, radius, x, y, 0, endAngle);
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle) =>
            Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            // This stub normalizes xAxis and yAxis and never checks that they are perpendicular.
            // Revit instead throws when either axis is not of unit length or the two are not
            // orthogonal.
            if (radius <= 0 || endAngle <= startAngle)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The radius or the angles do not make an arc.");
            return new Arc(center, radius, xAxis.Normalize(), yAxis.Normalize(), startAngle, endAngle);
        }

        private static double AngleOf(XYZ v, XYZ x, XYZ y)
        {
            double angle = Math.Atan2(v.DotProduct(y), v.DotProduct(x));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public override double Length => IsBound ? Radius * (GetEndParameter(1) - GetEndParameter(0)) : 2 * Math.PI * Radius;

        protected override double LengthBetween(double t0, double t1) => Radius * Math.Abs(t1 - t0);

        public override void MakeUnbound() => SetBounds(GetEndParameter(0), GetEndParameter(0) + 2 * Math.PI, false);

        protected override XYZ PointAt(double t) => Center + XDirection * (Radius * Math.Cos(t)) + YDirection * (Radius * Math.Sin(t));

        protected override XYZ TangentAt(double t) => XDirection * (-Radius * Math.Sin(t)) + YDirection * (Radius * Math.Cos(t));

        protected override XYZ CurvatureAt(double t) => XDirection * (-Radius * Math.Cos(t)) + YDirection * (-Radius * Math.Sin(t));

        protected override Curve Copy()
        {
            Arc arc = new Arc(Center, Radius, XDirection, YDirection, GetEndParameter(0), GetEndParameter(1));
            if (!IsBound) arc.MakeUnbound();
            return arc;
        }

        protected override Curve Transformed(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection), y = transform.OfVector(YDirection);
            Arc arc = new Arc(transform.OfPoint(Center), Radius * x.GetLength(), x.Normalize(), y.Normalize(), GetEndParameter(0), GetEndParameter(1));
            if (!IsBound) arc.MakeUnbound();
            return arc;
        }

        public override Curve CreateReversed() =>
            IsBound ? Create(GetEndPoint(1), GetEndPoint(0), Evaluate(0.5, true)) : new Arc(Center, Radius, XDirection, YDirection.Negate(), 0, 2 * Math.PI);

        public override IntersectionResult Project(XYZ point)
        {
            XYZ v = point - Center;
            double t = AngleOf(v - Normal * v.DotProduct(Normal), XDirection, YDirection);
            double t0 = GetEndParameter(0), t1 = GetEndParameter(1);
            t = t0 + ((t - t0) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
            if (IsBound && t > t1)
                t = PointAt(t0).DistanceTo(point) <= PointAt(t1).DistanceTo(point) ? t0 : t1;
            XYZ p = PointAt(t);
            return new IntersectionResult(p, t, p.DistanceTo(point));
        }

        protected override int TessellationCount() => Math.Max(2, (int)Math.Ceiling((GetEndParameter(1) - GetEndParameter(0)) / (Math.PI / 36)));

        /// <summary>An unbound arc (a circle) is tessellated over its whole turn.</summary>
        public override IList<XYZ> Tessellate()
        {
            if (IsBound) return base.Tessellate();
            int n = 72;
            return Enumerable.Range(0, n + 1).Select(i => PointAt(GetEndParameter(0) + 2 * Math.PI * i / n)).ToList();
        }
    }
}
