/*
 * A point of the plotting geometry model (EasyFrame's over-length beams, 003): three settable
 * coordinates, a copy constructor, and equality within the parts' length tolerance.
 */
using System;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryContainer.Ray;

public class Point
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }

    public Point(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public Point(Point other) : this(other.X, other.Y, other.Z)
    {
    }

    public bool EvaluateEquals(Point other)
    {
        return other != null && Math.Abs(X - other.X) < DoubleUtilities.Tolerance &&
               Math.Abs(Y - other.Y) < DoubleUtilities.Tolerance && Math.Abs(Z - other.Z) < DoubleUtilities.Tolerance;
    }
}
