/*
 * Builds the structural connection provider for a frame layer when details are exported, and an
 * empty provider otherwise. Compared with StructuralConnectionsForFrameLayerProviderFactory, it
 * also accepts connections hosted on the frame's host element, allows both wood and steel, and
 * adds a placement check. Whatever goes wrong while building, the caller still gets a provider,
 * never null and never an exception.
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
using System;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider.Implementations
{
    //ForLayer means filtering only by structural connection placement types and structural types
    public class StructuralConnectionsForFrameLayerProviderWupFactory : IFactory<IValueProvider<Document, List<global::Autodesk.Revit.DB.Element>>, FrameLayerM>
    {
        public IValueProvider<Document, List<Element>> Construct(FrameLayerM helper)
        {
            try
            {
                // With ExportDetails off, no connections are exported at all. A null helper, frame
                // or config throws here and is caught below, which ends in the same empty
                // provider.
                if (!helper.ParentFrame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup.ExportDetails)
                {
                    return new EmptyElementsProviderFactory().Construct(helper);
                }

                List<long> structuralConnectionsHostIds = helper?.LayerElements?
                    .Where(x => x != null && x.Id != ElementId.InvalidElementId).Select(x => x.Id.IntOrLong()).ToList() ?? new List<long>();
                // The frame's host element is added to the layer ids, so connections placed on the
                // host itself match as well as those on layer elements.
                if (helper?.ParentFrame?.GetHostElement() != null)
                {
                    structuralConnectionsHostIds.Add(helper.ParentFrame.GetHostElement().Id.IntOrLong());
                }
                IFilter<Element> filterStructuralConnectionsByHostIds = new FamilyInstanceHostIdFilter(structuralConnectionsHostIds);
                ICompositionFilter<Element> compositionFilter = new CompositeElementAndFilter<Element>();
                compositionFilter.Filters.AddRange(StructuralConnectionsForFrameLayerProviderFactory.ConstructMainStructuralConnectionsFilter(new List<StructuralMaterialType>() { StructuralMaterialType.Wood, StructuralMaterialType.Steel }));
                compositionFilter.Filters.Add(filterStructuralConnectionsByHostIds);
                // Keeps only families that are face-hosted and work-plane based.
                compositionFilter.Filters.Add(new FamilyPlacementTypeFilter(new List<FamilyHostingBehavior>() { FamilyHostingBehavior.Face }, new List<FamilyPlacementType>() { FamilyPlacementType.WorkPlaneBased }));

                IMultiCompositionFilter<Element> multiFilter = new MultiCompositeElementFilter();
                multiFilter.Filters.Add(compositionFilter);
                return new ElementsProviderWithFiler(new StructuralConnectionsProvider(), multiFilter);
            }
            catch (Exception ex)
            {

            }
            // Reached only after an exception, since the try block returns on every other path.
            return new EmptyElementsProviderFactory().Construct(helper);
           
        }


    }
}
