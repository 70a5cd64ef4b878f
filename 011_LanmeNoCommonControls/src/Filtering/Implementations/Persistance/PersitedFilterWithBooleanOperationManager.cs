/*
 * Makes stored filter rules, turns them back into filters over the properties offered, and moves
 * them into and out of the rows of a three-rule filter view model.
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
        /// Shows the stored rule in the row: its property (by Guid among those offered), its comparison
        /// (by Guid among the property's), its criteria (a stored API form converted back for display)
        /// and its boolean operation. False when the rule filters by a property the row doesn't offer.
        /// </summary>
        public static bool SetValuesByConfig(FilterVmModel<TElement, TParameter, object> filterVm, PersistedFilterWithBooleanOperation filter)
        {
            if (filterVm == null || filter == null) { return false; }
            filterVm.CurrentFilter = filterVm.AvailableFilters?.Find(x => x.Guid == filter.FilterByGuid);
            filterVm.CurrentCriteria = filterVm.AvailableCriterias?.Find(x => x.Guid == filter.FilterCriteriaGuid);
            string criteria = filter.Criteria;
            if (filter.CriteriaApi != null && filterVm.CurrentFilter?.CriteriaValueConverterFromApi != null)
            {
                criteria = filterVm.CurrentFilter.CriteriaValueConverterFromApi.Convert(filter.CriteriaApi, true)?.ToString();
            }
            filterVm.CurrentSearchTerm = criteria;
            filterVm.CurrentBooleanOperation = filter.BooleanOperation;
            return filterVm.CurrentFilter != null || filter.IsEmpty();
        }

        /// <summary>Shows the stored three rules in the view model's three rows; false when a rule's property isn't offered.</summary>
        public static bool SetValuesByConfig(FilteringBy3ViewModel<TElement, TParameter, object> filteringVm, IFilters filters)
        {
            if (filteringVm == null || filters?.Filters == null) { return false; }
            // a rule missing from an older stored filter is shown as one that filters by nothing
            PersistedFilterWithBooleanOperation Rule(int i) => i < filters.Filters.Count ? filters.Filters[i] : GetNone();
            bool found1 = SetValuesByConfig(filteringVm.Filter1, Rule(0));
            bool found2 = SetValuesByConfig(filteringVm.Filter2, Rule(1));
            bool found3 = SetValuesByConfig(filteringVm.Filter3, Rule(2));
            return found1 && found2 && found3;
        }

        /// <summary>
        /// The stored rule the row stands for: a row with no property chosen filters by nothing (keeping
        /// its boolean operation); the criteria is also kept in the API form when the property converts it.
        /// </summary>
        public static PersistedFilterWithBooleanOperation Convert(FilterVmModel<TElement, TParameter, object> filterVm)
        {
            PersistedFilterWithBooleanOperation result = GetNone();
            if (filterVm == null) { return result; }
            result.BooleanOperation = filterVm.CurrentBooleanOperation;
            if (filterVm.CurrentFilter == null) { return result; }
            result.FilterByGuid = filterVm.CurrentFilter.Guid;
            result.FilterCriteriaGuid = filterVm.CurrentCriteria?.Guid ?? result.FilterCriteriaGuid;
            result.Criteria = filterVm.CurrentSearchTerm;
            try
            {
                result.CriteriaApi = filterVm.CurrentFilter.CriteriaValueConverterToApi?.Convert(filterVm.CurrentSearchTerm, true)?.ToString();
            }
            catch
            {
                // not convertible: only the plain criteria is kept
            }
            return result;
        }

        /// <summary>The stored three-rule filter the view model's rows stand for.</summary>
        public static FilteringRules Convert(FilteringBy3ViewModel<TElement, TParameter, object> filteringVm)
        {
            var rules = new FilteringRules();
            if (filteringVm == null) { return rules; }
            rules.Filters[0] = Convert(filteringVm.Filter1);
            rules.Filters[1] = Convert(filteringVm.Filter2);
            rules.Filters[2] = Convert(filteringVm.Filter3);
            return rules;
        }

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
