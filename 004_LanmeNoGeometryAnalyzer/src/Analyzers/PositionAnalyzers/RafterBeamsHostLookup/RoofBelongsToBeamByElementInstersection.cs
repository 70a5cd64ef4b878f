/*
 * Tests whether a roof intersects a rafter's element geometry, as one check of the roof lookup. It
 * reuses an intersection filter cached on the parsed beam when one is stored, and otherwise builds
 * one from the beam element.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.RafterBeamsHostLookup;

public class RoofBelongsToBeamByElementInstersection : IFilter<Element> {
    public string Name { get; set; }
    public string Guid { get; set; }
    public IParsedBeam PB { get; set; }

    public RoofBelongsToBeamByElementInstersection(IParsedBeam pb) {
        PB = pb;
    }

    public bool Belongs(Element roof) {
        try {
            // A missing key or a cached value of another type both give null, and a new filter is
            // then built from PB.E below.
            var intersectFilter =
                PB.AdditionalCachedProperties.ContainsKey("ElementIntersectsElementFilter") ? PB.AdditionalCachedProperties["ElementIntersectsElementFilter"] as ElementIntersectsElementFilter : null;
            if(intersectFilter is null) {
                intersectFilter = new(PB.E);
            }
            // The collector covers only this roof's id, so any result means this roof passes both
            // the roof-category and intersection tests; any exception gives false.
            var coll = new FilteredElementCollector(PB.E.Document,new System.Collections.Generic.List<ElementId>() { roof.Id });
            coll.OfCategory(BuiltInCategory.OST_Roofs).WherePasses(intersectFilter);

            if(coll.Any()) {
                return true;
            }
        } catch(System.Exception e) {

        }
        return false;
    }

    public void Reset() {
    }
}
