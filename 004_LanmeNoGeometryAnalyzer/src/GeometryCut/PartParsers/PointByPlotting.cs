/*
 * A point to be plotted (marked) on a beam instead of sawn, with the direction the mark faces and
 * the operation's name.
 */
using LanmeNo.GeometryAnalyzer.GeometryContainer.Ray;

namespace LanmeNo.GeometryAnalyzer.GeometryCut.PartParsers;

public class PointByPlotting
{
    public Point Point { get; }
    public Vector Direction { get; }
    public string OperationType { get; set; }

    public PointByPlotting(Point point, Vector direction)
    {
        Point = point;
        Direction = direction;
    }
}
