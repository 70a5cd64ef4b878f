/*
 * The stored filter of element types: rules joined by their boolean operations. A new one holds no
 * rules, so it filters nothing. Its uid, made of its rules, names the filter built from it in the
 * caches.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CommonControls.Filtering.Implementations.Persistance
{
    public class TypesFilter : IFilters
    {
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>();

        /// <summary>The same text for filters of the same rules: each rule's property, comparison, criteria and operation.</summary>
        public virtual string GetUid() =>
            string.Concat((Filters ?? new List<PersistedFilterWithBooleanOperation>()).Select(x =>
                $"{x.FilterByGuid}|{x.FilterCriteriaGuid}|{x.Criteria}|{x.CriteriaApi}|{x.BooleanOperation};"));
    }
}
