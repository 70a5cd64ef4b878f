/*
 * Builds Hundegger housing cuts by passing faces of the cut, smallest area first, to the shared
 * HousingByFaceHundeggerCalculator. Cylindrical faces, faces failing the edge-line intersection
 * test and faces whose edges are not at 0 or 90 degrees are skipped. The sorted order is written
 * back into cut.CutFaces. With exactly two faces, the first face that gives a result ends the
 * loop. Any exception is swallowed, and the cuts gathered before it are returned.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;

public class HousingCutByOneFaceParserHundeger : ICutParser
{
    // calculate cut by one cut face
    private HousingByFaceHundeggerCalculator _cutByFaceCalculator = new HousingByFaceHundeggerCalculator();

    public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
    {
        List<ICut> cuts = new List<ICut>();
        try
        {
            cut.CutFaces = cut.CutFaces.OrderBy(x => x.F.Area).ToList();

            foreach (var cutFace in cut.CutFaces)
            {
                if (cutFace.F is CylindricalFace)
                    continue;
                if (CutParsingHelperUtils.IsUnboundLineFromFaceEdgesIntersecting(cutFace, cutFace.N, beam.Faces, Transform.Identity))
                    continue;
                if (!cutFace.EdgesAllAsCurves.AreCurveDirectionWithAngle0or90())
                    continue;

                var st = _cutByFaceCalculator.Calculate(beam, cutFace);
                if (st != null)
                {
                    cuts.Add(st);
                    // With a two-face cut only one housing is kept, from the smaller face that
                    // succeeds first; with other counts every successful face adds a cut.
                    if (cut.CutFaces.Count == 2)
                        break;
                }
            }

            return cuts;
        }
        catch { }

        return cuts;
    }
}
