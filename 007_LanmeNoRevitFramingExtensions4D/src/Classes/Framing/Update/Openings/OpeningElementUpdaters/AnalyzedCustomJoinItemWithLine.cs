/*
 * Pairs an analyzed join item with its trimmer line and the flanges at both ends, and returns end
 * points pulled inward along the line by half of each nonzero flange.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;

public class AnalyzedCustomJoinItemWithLine
{
    public CustomJoinItemAnalyzed Item;
    public Line Line;
    private readonly double _startFlange;
    private readonly double _endFlange;

    public AnalyzedCustomJoinItemWithLine(CustomJoinItemAnalyzed item, Line line, double startFlange, double endFlange)
    {
        _endFlange = endFlange;
        _startFlange = startFlange;
        Item = item;
        Line = line;
    }

    /// <summary>
    /// Example: for a line from z=0 to z=3 with a start flange of 0.2, the start point is at z=0.1;
    /// a zero flange leaves the end point unchanged.
    /// </summary>
    public XYZ GetStartPoint()
    {
        var startPoint = Line.GetEndPoint(0);
        if (!_startFlange.IsZero())
        {
            startPoint += Line.Direction * _startFlange / 2;
        }

        return startPoint;
    }

    /// <summary>
    /// Moves against the line direction, so the end point also moves inward, by half the end
    /// flange.
    /// </summary>
    public XYZ GetEndPoint()
    {
        var endPoint = Line.GetEndPoint(1);
        if (!_endFlange.IsZero())
        {
            endPoint += Line.Direction.Negate() * _endFlange / 2;
        }

        return endPoint;
    }
}
