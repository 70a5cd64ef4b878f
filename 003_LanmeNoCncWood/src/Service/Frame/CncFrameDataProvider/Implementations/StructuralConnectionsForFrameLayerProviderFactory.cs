/*
 * Builds, per frame layer, an element provider that returns the structural connections hosted on
 * that layer's elements. StructuralConnectionsProvider supplies the candidates, and a single AND
 * filter keeps those that have volume, are not dovetails, have the Core.Material structural
 * material and are hosted on one of the layer's element ids.
 * ConstructMainStructuralConnectionsFilter is shared with the Wup factory, which adds its own
 * conditions.
 */
using LanmeNo.BimCore.Filtering;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Utilities;
using LanmeNo.Repository.Data.Factory.Interfaces;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Filters;
using LanmeNo.BimCore.Services.ElementProvider.StructuralConnectionsProviders;
using LanmeNo.Utilities.Extensions;
namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider.Implementations
{
    public class StructuralConnectionsForFrameLayerProviderFactory : IFactory<IValueProvider<Document, List<global::Autodesk.Revit.DB.Element>>, FrameLayerM>
    {
        public IValueProvider<Document, List<Element>> Construct(FrameLayerM helper)
        {
            // Null or invalid-id layer elements are skipped; a null helper or null element list
            // gives an empty id list rather than an exception.
            List<long> structuralConnectionsHostIds = helper?.LayerElements?
                    .Where(x => x != null && x.Id != ElementId.InvalidElementId).Select(x => x.Id.IntOrLong()).ToList() ?? new List<long>();

            IFilter<Element> filterStructuralConnectionsByHostIds = new FamilyInstanceHostIdFilter(structuralConnectionsHostIds);
            ICompositionFilter<Element> compositionFilter = new CompositeElementAndFilter<Element>();
            compositionFilter.Filters.AddRange(ConstructMainStructuralConnectionsFilter(new List<StructuralMaterialType>() { Core.Material }));
            compositionFilter.Filters.Add(filterStructuralConnectionsByHostIds);

            IMultiCompositionFilter<Element> multiFilter = new MultiCompositeElementFilter();
            multiFilter.Filters.Add(compositionFilter);
            return new ElementsProviderWithFiler(new StructuralConnectionsProvider(), multiFilter);

        }
        /// <summary>
        /// Returns the filters in the order volume, IsNotDovtail, material. With checkVolume false,
        /// an EmptyFilter takes the volume slot, so the list always has three entries. The 0.0001
        /// threshold matches the one used for parts in SelectedPartDataProvider.
        /// </summary>
        public static List<IFilter<Element>> ConstructMainStructuralConnectionsFilter(List<StructuralMaterialType> materials, bool checkVolume = true)
        {
            IFilter<Element> isNonZeroVolumeFilter = new LanmeNo.Common.Filtering.Implementations.EmptyFilter<Element>();
            if (checkVolume)
            {
                isNonZeroVolumeFilter = new IsNonZeroVolumeFilter(0.0001);
            }
            return new List<IFilter<Element>>()
            {
              isNonZeroVolumeFilter,
                new IsNotDovtail(),
                new FamilyInstanceStructuralMaterialFilter(materials)
            };
        }

    }
}
