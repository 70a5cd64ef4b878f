/*
 * Gathers the parameter-based filters that can be offered for walls, framing and columns, parts,
 * CLT panels and structural connections. Each Collect method builds a new
 * AvailableFiltersByParamInfoFromCategoriesProvider from the document container, a
 * CategoryNotTypeElementsFilterProvider and a category-specific element filter. It then calls
 * Provide with one or two built-in categories and returns that list unchanged. The Construct
 * methods build those element filters as an AND composite wrapped in a
 * MultiCompositeElementFilter. Static Core.SawType and Core.Material are read at call time, so
 * each result follows whatever they hold then.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Filtering;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.BimCore.Services.ElementFilterProviders;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;
using LanmeNo.CncWood.Service.Frame.CncFrameDataProvider.Implementations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.ElementFiltering;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.Providers
{
    /// <summary>
    /// Holds no state; every call builds its providers and filters anew, so nothing is cached
    /// between calls.
    /// </summary>
    public static class FiltersProvider
    {
        public static List<IFilterBy<Element, Parameter, object>> CollectWallAvailableFilters(DocumentContainer docH )
        {
            var wallFilters = new AvailableFiltersByParamInfoFromCategoriesProvider(
                docH,
                new CategoryNotTypeElementsFilterProvider(),
                ConstructWallFilter()
            ).Provide(new List<BuiltInCategory>{ BuiltInCategory.OST_Walls });

            return wallFilters;
        }

        /// <summary>
        /// Builds the same two-level shape as ConstructWoodenDetailsFilter, but here the inner AND
        /// composite holds DistinctElementFilter alone.
        /// </summary>
        public static IFilter<Element> ConstructWallFilter()
        {
            ICompositionFilter<Element> structuralFilter = new CompositeElementAndFilter<Element>();
            structuralFilter.Filters.Add( new DistinctElementFilter() );

            var wallFilter = new MultiCompositeElementFilter();
            ((IMultiCompositionFilter<Element>) wallFilter).Filters.Add( structuralFilter );
            return wallFilter;

        }

        public static List<IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(
            DocumentContainer docH,
            bool includeDistinctFilter
        )
        {
            // The second argument to ConstructCncWoodBeamsFilter is true only when the saw type is
            // Woodmachine and the material is Steel. For example, Woodmachine with a Wood material
            // gives false, and so does any other saw type with Steel.
            var frameFilters = new AvailableFiltersByParamInfoFromCategoriesProvider(
                docH,
                new CategoryNotTypeElementsFilterProvider(),
                FramingAvailableFiltersCollector.ConstructCncWoodBeamsFilter(
                    includeDistinctFilter,
                    Core.SawType == LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Woodmachine &&
                    Core.Material == Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel
                )
            ).Provide(new List<BuiltInCategory>
            {
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_Columns
            });

            return frameFilters;
        }
        
        public static List<IFilterBy<Element, Parameter, object>> CollectFramePartAvailableFilters( DocumentContainer docH )
        {
            // Parts get an EmptyFilter<Element> in place of a built filter.
            // CollectFrameCltPanelsAvailableFilters queries the same OST_Parts category with a
            // selection filter from SelectedPartDataProvider instead.
            var partFilters = new AvailableFiltersByParamInfoFromCategoriesProvider(
                docH,
                new CategoryNotTypeElementsFilterProvider(),  
                new EmptyFilter<Element>() 
            ).Provide(new List<BuiltInCategory> { BuiltInCategory.OST_Parts });

            return partFilters;
        }

        public static List<IFilterBy<Element, Parameter, object>> CollectFrameCltPanelsAvailableFilters( DocumentContainer docH, bool includeDistinctFilter )
        {
            var cltFilters = new AvailableFiltersByParamInfoFromCategoriesProvider(
                docH,
                new CategoryNotTypeElementsFilterProvider(),
                SelectedPartDataProvider.ConstructSelectionFilter(docH, includeDistinctFilter)
            ).Provide(new List<BuiltInCategory> { BuiltInCategory.OST_Parts });

            return cltFilters;
        }

        public static List<IFilterBy<Element, Parameter, object>> CollectFrameDetailsAvailableFilters(DocumentContainer docH)
        {
            var detailFilters = new AvailableFiltersByParamInfoFromCategoriesProvider(
                docH,
                new CategoryNotTypeElementsFilterProvider(),
                ConstructWoodenDetailsFilter()
            ).Provide(new List<BuiltInCategory> {BuiltInCategory.OST_StructConnections});

            return detailFilters;
        }

        public static IFilter<Element> ConstructWoodenDetailsFilter()
        {

            // DistinctElementFilter is added before the factory's filters, so it comes first in
            // the AND composite's list.
            ICompositionFilter<Element> detailFilter = new CompositeElementAndFilter<Element>();
            detailFilter.Filters.Add( new DistinctElementFilter() );
            // The material list has exactly one entry, the current Core.Material, so the
            // connection filters are built for that material only.
            detailFilter.Filters.AddRange(
                StructuralConnectionsForFrameLayerProviderFactory.ConstructMainStructuralConnectionsFilter(
                    new List<Autodesk.Revit.DB.Structure.StructuralMaterialType>
                    {
                        Core.Material
                    }
                )
            );

            var detailsFilter = new MultiCompositeElementFilter();
            ((IMultiCompositionFilter<Element>) detailsFilter).Filters.Add( detailFilter );
            return detailsFilter;
        }
    }
}
