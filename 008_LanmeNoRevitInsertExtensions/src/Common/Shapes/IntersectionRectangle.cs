/*
 * The rectangle a host spans on an intersection plane, given by its two dimension lines: the first
 * gives one side, the second the extent across it. Tells whether a line passes through it.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Common.Shapes
{
    public class IntersectionRectangle
    {
        private const double Tolerance = 1e-9;
        private readonly XYZ _origin;
        private readonly XYZ _xAxis;
        private readonly XYZ _yAxis;
        private readonly double _xMin, _xMax, _yMin, _yMax;

        public IntersectionRectangle(Line xDimensionLine, Line yDimensionLine)
        {
            _origin = xDimensionLine.GetEndPoint(0);
            _xAxis = xDimensionLine.Direction.Normalize();
            var y = yDimensionLine.Direction - yDimensionLine.Direction.DotProduct(_xAxis) * _xAxis;
            _yAxis = y.Normalize();
            _xMin = 0;
            _xMax = xDimensionLine.Length;
            var y0 = (yDimensionLine.GetEndPoint(0) - _origin).DotProduct(_yAxis);
            var y1 = (yDimensionLine.GetEndPoint(1) - _origin).DotProduct(_yAxis);
            _yMin = Math.Min(y0, y1);
            _yMax = Math.Max(y0, y1);
        }

        /// <summary>
        /// True when the line (bound: between its ends; unbound: anywhere along it), projected on the
        /// rectangle's plane, has a point inside the rectangle.
        /// </summary>
        public bool IsIntersecting(Line line)
        {
            var start = line.IsBound ? line.GetEndPoint(0) : line.Origin;
            var px = (start - _origin).DotProduct(_xAxis);
            var py = (start - _origin).DotProduct(_yAxis);
            var dir = line.IsBound ? line.GetEndPoint(1) - line.GetEndPoint(0) : line.Direction;
            var dx = dir.DotProduct(_xAxis);
            var dy = dir.DotProduct(_yAxis);
            double tMin = line.IsBound ? 0 : double.NegativeInfinity;
            double tMax = line.IsBound ? 1 : double.PositiveInfinity;
            return Clip(px, dx, _xMin, _xMax, ref tMin, ref tMax) && Clip(py, dy, _yMin, _yMax, ref tMin, ref tMax);
        }

        private static bool Clip(double p, double d, double min, double max, ref double tMin, ref double tMax)
        {
            if (Math.Abs(d) < Tolerance)
                return p >= min - Tolerance && p <= max + Tolerance;
            var t0 = (min - p) / d;
            var t1 = (max - p) / d;
            if (t0 > t1)
                (t0, t1) = (t1, t0);
            tMin = Math.Max(tMin, t0);
            tMax = Math.Min(tMax, t1);
            return tMin <= tMax + Tolerance;
        }
    }
}
