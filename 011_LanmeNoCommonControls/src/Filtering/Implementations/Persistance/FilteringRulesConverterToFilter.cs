/*
 * Turns stored three-rule filters into a filter: the rules are read as the recursive model
 * Legacy3FilterConverter makes of them, and that model is built over the properties offered.
 */
using System.Collections.Generic;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;

namespace LanmeNo.CommonControls.Filtering.Implementations.Persistance
{
    public static class FilteringRulesConverterToFilter<TElement, TParameter>
    {
        public static IFilter<TElement> ConstructFilter(IFilters rules, List<IFilterBy<TElement, TParameter, object>> availableFilters) =>
            RecursiveFilteringRulesConverterToFilter<TElement, TParameter>.ConstructRecursiveFilter(
                Legacy3FilterConverter.ConstructRecursiveModelFromLegacy3Filter(rules), availableFilters);
    }
}
