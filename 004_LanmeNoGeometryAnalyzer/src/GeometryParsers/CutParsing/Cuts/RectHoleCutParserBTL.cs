/*
 * A rectangular opening the BTL way: placed by the start of its centre line (the end of its
 * length nearer the member's start), turned by its angle to the member's length.
 */
using System.Collections.Generic;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

/// <summary>
/// Moves a rectangular opening's insertion point to the start of its centre line and measures it
/// again from there.
/// </summary>
public class RectHoleCutParserBTL : ICutParser
{
    private DocumentContainer _docH;

    public RectHoleCutParserBTL(DocumentContainer docH)
    {
        _docH = docH;
    }

    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            // The WUP measure supplies the centre, the length, AngleDir and the planes. A null
            // result there gives an empty list.
            var hole = RectHoleCutParserWUP.CalculateRectHole(beamM, cut);
            if (hole != null)
            {
                var start = hole.InsertionPoint - hole.AngleDir * (hole.CutLenght / 2);
                var end = hole.InsertionPoint + hole.AngleDir * (hole.CutLenght / 2);
                // The end with the smaller distance from the start plane wins. For example, ends
                // at 3 and at 5 keep the end at 3.
                if (CutParsingHelperUtils.DistanceFromStart(end, beamM.BP.StartPlaneForDistance) < CutParsingHelperUtils.DistanceFromStart(start, beamM.BP.StartPlaneForDistance))
                    start = end;

                // Both distances are taken again from the new point, since the WUP values refer to
                // the centre.
                hole.InsertionPoint = start;
                hole.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(start, beamM.BP.StartPlaneForDistance);
                hole.DistanceFromReferenceSide = hole.RightSidePlane.DistanceTo(start);
                return new List<ICut> { hole };
            }
        }
        catch
        {
        }
        return new List<ICut>();
    }
}
