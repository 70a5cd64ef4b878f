/*
 * A point of a sequence together with the sequence's direction there (start and end of a centre
 * line, the extended point of an intersection).
 */
namespace LanmeNo.GeometryAnalyzer.GeometryContainer.Ray;

public class RayPoint : Point
{
    public Vector Direction { get; set; }

    /// <summary>The position alone, as a plain point.</summary>
    public Point Point => new Point(this);

    public RayPoint(Point point, Vector direction) : base(point)
    {
        Direction = direction;
    }
}
