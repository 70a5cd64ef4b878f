/*
 * Builds the element filter of the beams a CNC wood export takes: non-empty structural framing
 * beams of wood (of steel where asked), each element once when the distinct filter is included.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.BimCore.Filtering;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.ElementFiltering
{
    public static class FramingAvailableFiltersCollector
    {
        public static IFilter<Element> ConstructCncWoodBeamsFilter(bool includeDistinctFilter, bool steelBeams)
        {
            ICompositionFilter<Element> beamsFilter = new CompositeElementAndFilter<Element>();
            if (includeDistinctFilter)
                beamsFilter.Filters.Add(new DistinctElementFilter());
            beamsFilter.Filters.Add(new IsNonEmptyBeam(steelBeams ? StructuralMaterialType.Steel : StructuralMaterialType.Wood));

            var multiFilter = new MultiCompositeElementFilter();
            ((IMultiCompositionFilter<Element>)multiFilter).Filters.Add(beamsFilter);
            return multiFilter;
        }
    }
}
