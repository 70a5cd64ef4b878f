/*
 * Turns a saved filter-set model into a tree of filters: each level becomes a composition filter
 * built from the model's boolean operation, holding that level's converted parameter filters and
 * then one child filter per nested set, built recursively.
 */
using LanmeNo.BimCore.Filtering.ParameterFilters;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;

using System.Collections.Generic;


namespace LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model
{
    public static class RecursiveFilteringRulesConverterToFilter<TElement, TParameter>
    {
        public static IFilter<TElement> ConstructRecursiveFilter(RecursiveFilterSetModel model,
            List<IFilterBy<TElement, TParameter, object>> availableFilters,
            ICompositionFilter<TElement> filterComposition=null)
        {
            try
            {

                // Each call builds a fresh composition, so any composition passed in is replaced.
                filterComposition = new CompositionElementFilterFactory<TElement>().Construct(model.BooleanOperation);

                foreach (var filter in model.Filters)
                {
                    ParameterValueFilter<TElement, TParameter> newFilter = PersitedFilterWithBooleanOperationManager<TElement, TParameter>.ConvertToParameterValueFilter(availableFilters, filter);
                    // Persisted filters that convert to null are skipped rather than added.
                    if (newFilter != null)
                    {
                        filterComposition.Filters.Add(newFilter);
                    }
                }

                if (model.RecursiveSets != null)
                {
                    foreach (RecursiveFilterSetModel recursiveSet in model.RecursiveSets)
                    {
                         // If a nested set throws, its own call returns an empty filter, which is
                         // still added here as a child.
                         IFilter<TElement> newFilter = ConstructRecursiveFilter(recursiveSet,availableFilters,filterComposition);
                        filterComposition.Filters.Add(newFilter);
                    }
                }
                return filterComposition;
            }
            catch (System.Exception)
            {

            }
            // Reached only after an exception, so the whole level collapses to an empty filter.
            return new EmptyFilter<TElement>();
        }

       
    }
}
