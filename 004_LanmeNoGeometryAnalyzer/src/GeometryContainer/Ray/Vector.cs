/*
 * A direction of the plotting geometry model: its normalized and inverted copies.
 */
using System;

namespace LanmeNo.GeometryAnalyzer.GeometryContainer.Ray;

public class Vector
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }

    public Vector(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public Vector(Vector other) : this(other.X, other.Y, other.Z)
    {
    }

    /// <summary>The same direction with length 1; a zero vector stays zero.</summary>
    public Vector GetAsNormalized()
    {
        var length = Math.Sqrt(X * X + Y * Y + Z * Z);
        return length == 0 ? new Vector(this) : new Vector(X / length, Y / length, Z / length);
    }

    public Vector GetAsInverce()
    {
        return new Vector(-X, -Y, -Z);
    }
}
