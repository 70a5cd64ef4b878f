/*
 * Makes stored filter rules and turns them back into filters over the properties offered.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Filtering.FiltersBy;
using LanmeNo.BimCore.Filtering.ParameterFilters;
using LanmeNo.BimCore.Services.Parameters.ValueConverter;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;

namespace LanmeNo.CommonControls.Filtering.Implementations.Persistance
{
    public static class PersitedFilterWithBooleanOperationManager<TElement, TParameter>
    {
        /// <summary>A rule that filters by nothing, joined by And.</summary>
        public static PersistedFilterWithBooleanOperation GetNone() => new PersistedFilterWithBooleanOperation
        {
            FilterByGuid = FilterByConstants.EmptyFilterByGuid,
            FilterCriteriaGuid = new EmptyCriteriaComparer<TElement, TParameter>().Guid,
            Criteria = string.Empty,
            BooleanOperation = FilterBooleanOperation.And,
        };

        /// <summary>
        /// The filter the rule stands for, over the offered property with its Guid and that property's
        /// comparison with the rule's criteria Guid (none found: every element passes). Null for an
        /// empty rule or one whose property is not offered.
        /// </summary>
        public static ParameterValueFilter<TElement, TParameter> ConvertToParameterValueFilter(
            List<IFilterBy<TElement, TParameter, object>> availableFilters, PersistedFilterWithBooleanOperation filter)
        {
            if (filter == null || filter.IsEmpty()) { return null; }
            IFilterBy<TElement, TParameter, object> filterBy = availableFilters?.Find(x => x.Guid == filter.FilterByGuid);
            if (filterBy == null) { return null; }
            return new ParameterValueFilter<TElement, TParameter>
            {
                Name = filterBy.Name,
                Guid = filterBy.Guid,
                Criteria = filter.Criteria,
                ValueProvider = filterBy.ValueProvider,
                CriteriaComparer = filterBy.Criterias?.Find(x => x.Guid == filter.FilterCriteriaGuid),
                CriteriaValueConverterToApi = filterBy.CriteriaValueConverterToApi ?? new EmptyValueConverter(),
            };
        }
    }
}
