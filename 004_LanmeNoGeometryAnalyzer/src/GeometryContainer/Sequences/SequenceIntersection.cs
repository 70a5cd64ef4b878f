/*
 * One meeting of two sequences: the point on the sequence met and, where the meeting line had to
 * be extended past its ends to get there, the point it reached (else null).
 */
using LanmeNo.GeometryAnalyzer.GeometryContainer.Ray;

namespace LanmeNo.GeometryAnalyzer.GeometryContainer.Sequences;

public class SequenceIntersection
{
    public Point Point { get; }
    public RayPoint ExtendetPoint { get; }

    public SequenceIntersection(Point point, RayPoint extendetPoint)
    {
        Point = point;
        ExtendetPoint = extendetPoint;
    }
}
