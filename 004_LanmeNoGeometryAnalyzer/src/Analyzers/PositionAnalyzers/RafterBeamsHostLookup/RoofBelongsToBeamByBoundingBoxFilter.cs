/*
 * Decides whether a roof contains a parsed beam by checking that the roof's bounding box holds
 * every point of the beam's curve. The combined Revit filter is built once per beam and cached in
 * the beam's AdditionalCachedProperties, so testing many roofs against the same beam reuses it.
 */
using System.Security;
using System.Security.AccessControl;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.RafterBeamsHostLookup;

public class RoofBelongsToBeamByBoundingBoxFilter : IFilter<Element>
{
    public string Name { get; set; }
    public string Guid { get; set; }
    public IParsedBeam PB { get; set; }

    public RoofBelongsToBeamByBoundingBoxFilter(IParsedBeam pb)
    {
        PB = pb;
    }
    public bool Belongs(Element roof)
    {
        try
        {
            // The cached filter is looked up under a fixed key. If it is missing or of another
            // type, it is built again and the cache entry is overwritten.
            LogicalAndFilter? compositeFilter = PB.AdditionalCachedProperties.ContainsKey("BoundingBoxContainsPointFilterLogicalAndFilter") ? PB.AdditionalCachedProperties["BoundingBoxContainsPointFilterLogicalAndFilter"] as LogicalAndFilter : null;
            if (compositeFilter == null)
            {
                List<ElementFilter> filters = new List<ElementFilter>();
                foreach (var p in CurveUtils.GetCurvePointsAll(PB.LC_by_Solids))
                {
                    // Each curve point gets a containment filter with a tolerance of 0.3280839895,
                    // and the AND filter requires all of them to pass.
                    filters.Add(new BoundingBoxContainsPointFilter(p, 0.3280839895));
                }
                compositeFilter = new LogicalAndFilter(filters);
                PB.AdditionalCachedProperties["BoundingBoxContainsPointFilterLogicalAndFilter"] = compositeFilter;
            }
            // The collector is limited to this one roof id and to the Roofs category, so any match
            // means this roof's box contains the beam.
            var c = new FilteredElementCollector(PB.E.Document, new List<ElementId> { roof.Id });
            c.OfCategory(BuiltInCategory.OST_Roofs).WherePasses(compositeFilter);
            if (c.Any())
            {
                return true;
            }
        }
        catch
        {
        }
        // A roof that fails the test, or any exception, gives false.
        return false;

    }



    public void Reset()
    {
    }

}
