/*
 * Tests whether a roof touches both end points of a rafter's location curve by placing a small
 * sphere of Radius around each end and requiring the roof to intersect both.
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.RafterBeamsHostLookup;

public class RoofBelongsToBeamByStardEndSolidsIntersection : IFilter<Element> {
    public string Name { get; set; }
    public string Guid { get; set; }
    public IParsedBeam PB { get; set; }
    public double Radius = 0.03280839895;

    public RoofBelongsToBeamByStardEndSolidsIntersection(IParsedBeam pb) {
        PB = pb;
    }

    public bool Belongs(Element roof) {
        try {
            var crv = PB.LC_by_Solids;
            // Only curves longer than 2.5 radii are trimmed at both ends first. With the default
            // Radius the limit is about 0.082, so a curve of length 0.05 keeps its original end
            // points.
            if(crv.ApproximateLength > Radius*2.5) {
                crv = CurveUtils.LenthenCurve(crv, -Radius ,-Radius);
            }
            var startSolid = SolidUtilities.CreateSphereAt(CurveUtils.GetEndPoint(crv, 0),Radius);
            var endSolid = SolidUtilities.CreateSphereAt(CurveUtils.GetEndPoint(crv, 1), Radius);
            var intersectStartFilter = new ElementIntersectsSolidFilter(startSolid);
            var intersectEndFilter = new ElementIntersectsSolidFilter(endSolid);
            // Both sphere tests must pass for the roof to belong; any exception during curve or
            // solid creation leads to false.
            ElementFilter f = new LogicalAndFilter(intersectStartFilter, intersectEndFilter);
            return f.PassesFilter(roof);
        } catch(System.Exception e) {

        }
        return false;
    }

    public void Reset() {
    }
}
