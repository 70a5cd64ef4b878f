/*
 * One stored filter rule: which property it filters by (FilterByGuid), which comparison
 * (FilterCriteriaGuid), the criteria as the user entered it and, when it could be converted, as the
 * API holds it, and the boolean operation joining it to the next rule.
 */
using LanmeNo.BimCore.Filtering.FiltersBy;
using LanmeNo.Common.Filtering.Model;

namespace LanmeNo.CommonControls.Filtering.Implementations.Persistance
{
    public class PersistedFilterWithBooleanOperation
    {
        public string FilterByGuid { get; set; }
        public string FilterCriteriaGuid { get; set; }
        public string Criteria { get; set; }
        public string CriteriaApi { get; set; }
        public FilterBooleanOperation BooleanOperation { get; set; } = FilterBooleanOperation.And;

        /// <summary>A rule that filters by nothing: no property, or the empty one.</summary>
        public bool IsEmpty() => string.IsNullOrEmpty(FilterByGuid) || FilterByGuid == FilterByConstants.EmptyFilterByGuid;
    }
}
