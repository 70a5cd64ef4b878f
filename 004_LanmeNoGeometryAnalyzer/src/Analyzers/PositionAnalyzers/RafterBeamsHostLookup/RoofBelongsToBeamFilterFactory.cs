/*
 * Builds the roof test for one parsed beam as a composite of three checks that share that beam:
 * bounding box, element intersection and spheres at the curve ends.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.RafterBeamsHostLookup;

public class RoofBelongsToBeamFilterFactory : IFactory<ICompositionFilter<Element>,IParsedBeam> {



    public ICompositionFilter<Element> Construct(IParsedBeam helper) {
        // Each call makes a new composite, so no filter instance is shared between beams.
        var cf = new CompositeElementAndFilter<Element>();
        cf.Filters.Add(new RoofBelongsToBeamByBoundingBoxFilter(helper));
        cf.Filters.Add(new RoofBelongsToBeamByElementInstersection(helper));
        cf.Filters.Add(new RoofBelongsToBeamByStardEndSolidsIntersection(helper));
        return cf;
    }
}
