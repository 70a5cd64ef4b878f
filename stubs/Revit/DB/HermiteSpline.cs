// Stands in for Revit's Autodesk.Revit.DB.HermiteSpline: a smooth curve through its control points, with real math.
// Between points i and i+1 (raw parameters i and i+1) it is the cubic Hermite piece with Catmull-Rom tangents;
// a periodic spline closes back to its first point.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class HermiteSpline : Curve
    {
        private readonly List<XYZ> _points;
        private readonly bool _periodic;

        private HermiteSpline(List<XYZ> points, bool periodic)
        {
            _points = points;
            _periodic = periodic;
            SetBounds(0, periodic ? points.Count : points.Count - 1, true);
        }

        public static HermiteSpline Create(IList<XYZ> controlPoints, bool periodic)
        {
            if (controlPoints == null || controlPoints.Count < 2)
                throw new Autodesk.Revit.Exceptions.ArgumentException("A spline needs two points or more.");
            return new HermiteSpline(controlPoints.ToList(), periodic);
        }

        public IList<XYZ> ControlPoints => _points.ToList();

        public bool IsPeriodic => _periodic;

        public IList<XYZ> Tangents => Enumerable.Range(0, _points.Count).Select(TangentOfPoint).ToList();

        public IList<double> Parameters => Enumerable.Range(0, _points.Count).Select(i => (double)i).ToList();

        private XYZ PointOf(int i) => _periodic ? _points[((i % _points.Count) + _points.Count) % _points.Count] : _points[Math.Max(0, Math.Min(_points.Count - 1, i))];

        private XYZ TangentOfPoint(int i) =>
            _periodic || (i > 0 && i < _points.Count - 1) ? (PointOf(i + 1) - PointOf(i - 1)) / 2 : PointOf(i == 0 ? 1 : i) - PointOf(i == 0 ? 0 : i - 1);

        private void Piece(double t, out int i, out double s)
        {
            int last = (int)GetEndParameter(1) - 1;
            i = Math.Max(0, Math.Min(last, (int)Math.Floor(t)));
            s = t - i;
        }

        protected override XYZ PointAt(double t)
        {
            Piece(t, out int i, out double s);
            double h00 = 2 * s * s * s - 3 * s * s + 1, h10 = s * s * s - 2 * s * s + s, h01 = -2 * s * s * s + 3 * s * s, h11 = s * s * s - s * s;
            return PointOf(i) * h00 + TangentOfPoint(i) * h10 + PointOf(i + 1) * h01 + TangentOfPoint(i + 1) * h11;
        }

        protected override XYZ TangentAt(double t)
        {
            Piece(t, out int i, out double s);
            double h00 = 6 * s * s - 6 * s, h10 = 3 * s * s - 4 * s + 1, h01 = -6 * s * s + 6 * s, h11 = 3 * s * s - 2 * s;
            return PointOf(i) * h00 + TangentOfPoint(i) * h10 + PointOf(i + 1) * h01 + TangentOfPoint(i + 1) * h11;
        }

        protected override XYZ CurvatureAt(double t)
        {
            Piece(t, out int i, out double s);
            double h00 = 12 * s - 6, h10 = 6 * s - 4, h01 = -12 * s + 6, h11 = 6 * s - 2;
            return PointOf(i) * h00 + TangentOfPoint(i) * h10 + PointOf(i + 1) * h01 + TangentOfPoint(i + 1) * h11;
        }

        protected override int TessellationCount() => 8 * (int)GetEndParameter(1);

        protected override Curve Copy() => new HermiteSpline(_points.ToList(), _periodic);

        protected override Curve Transformed(Transform transform) => new HermiteSpline(_points.Select(transform.OfPoint).ToList(), _periodic);

        public override Curve CreateReversed()
        {
            List<XYZ> points = _points.ToList();
            points.Reverse();
            return new HermiteSpline(points, _periodic);
        }
    }
}
