/*
 * A straight centre line of the plotting geometry model, from StartPoint to EndPoint; both carry
 * the direction start to end. EvaluateIntersections finds where another line crosses this one's
 * line (closest approach where the two are skew).
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryContainer.Ray;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryContainer.Sequences;

public class Sequence
{
    public RayPoint StartPoint { get; }
    public RayPoint EndPoint { get; }

    public Sequence(Point start, Point end)
    {
        var direction = new Vector(end.X - start.X, end.Y - start.Y, end.Z - start.Z).GetAsNormalized();
        StartPoint = new RayPoint(start, direction);
        EndPoint = new RayPoint(end, new Vector(direction));
    }

    /// <summary>
    /// Where this line meets <paramref name="other"/>: Point lies on other, between its ends. When
    /// <paramref name="withinThis"/> is false this line is taken as extended past its ends, and the
    /// point it reaches outside them is given as ExtendetPoint. Parallel lines give nothing.
    /// </summary>
    public IEnumerable<SequenceIntersection> EvaluateIntersections(Sequence other, bool withinThis)
    {
        var u = Minus(EndPoint, StartPoint);
        var v = Minus(other.EndPoint, other.StartPoint);
        var w = Minus(StartPoint, other.StartPoint);
        double a = Dot(u, u), b = Dot(u, v), c = Dot(v, v), d = Dot(u, w), e = Dot(v, w);
        var den = a * c - b * b;
        if (a == 0 || c == 0 || den <= DoubleUtilities.Tolerance * a * c)
        {
            yield break;
        }
        var s = (b * e - c * d) / den;
        var t = (a * e - b * d) / den;
        var inThis = s >= -DoubleUtilities.Tolerance && s <= 1 + DoubleUtilities.Tolerance;
        if (t < -DoubleUtilities.Tolerance || t > 1 + DoubleUtilities.Tolerance || (withinThis && !inThis))
        {
            yield break;
        }
        var onOther = new Point(other.StartPoint.X + t * v[0], other.StartPoint.Y + t * v[1], other.StartPoint.Z + t * v[2]);
        RayPoint extended = null;
        if (!inThis)
        {
            extended = new RayPoint(new Point(StartPoint.X + s * u[0], StartPoint.Y + s * u[1], StartPoint.Z + s * u[2]),
                new Vector(StartPoint.Direction));
        }
        yield return new SequenceIntersection(onOther, extended);
    }

    private static double[] Minus(Point p, Point q) => new[] { p.X - q.X, p.Y - q.Y, p.Z - q.Z };

    private static double Dot(double[] p, double[] q) => p[0] * q[0] + p[1] * q[1] + p[2] * q[2];
}
