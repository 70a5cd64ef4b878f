/*
 * A rectangular opening the Hundegger way: placed by the middle of its long edge nearer the
 * reference side (the machine measures its width from there) and turned about it by its angle.
 */
using System.Collections.Generic;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class RectHoleCutParserHundeggerWithAngle : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            var hole = RectHoleCutParserWUP.CalculateRectHole(beamM, cut);
            if (hole != null)
            {
                var widthDir = hole.CutPositionPlane.Normal.CrossProduct(hole.AngleDir);
                var edge = hole.InsertionPoint + widthDir * (hole.CutWidth / 2);
                var otherEdge = hole.InsertionPoint - widthDir * (hole.CutWidth / 2);
                if (hole.RightSidePlane.DistanceTo(otherEdge) < hole.RightSidePlane.DistanceTo(edge))
                    edge = otherEdge;

                hole.InsertionPoint = edge;
                hole.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(edge, beamM.BP.StartPlaneForDistance);
                hole.DistanceFromReferenceSide = hole.RightSidePlane.DistanceTo(edge);
                return new List<ICut> { hole };
            }
        }
        catch
        {
        }
        return new List<ICut>();
    }
}
