/*
 * A stored set of filter rules joined by one boolean operation, which may hold further sets joined
 * in the same way.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;

namespace LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model
{
    public class RecursiveFilterSetModel
    {
        public FilterBooleanOperation BooleanOperation { get; set; } = FilterBooleanOperation.And;
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>();
        public List<RecursiveFilterSetModel> RecursiveSets { get; set; } = new List<RecursiveFilterSetModel>();

        /// <summary>Whether the set, or any set within it, holds a rule that filters by something.</summary>
        public bool HasFilters() =>
            (Filters?.Exists(f => !f.IsEmpty()) ?? false) || (RecursiveSets?.Exists(s => s.HasFilters()) ?? false);

        /// <summary>Whether the element passes the set's rules, read with the filters available.</summary>
        public bool Allow(Element element, List<IFilterBy<Element, Parameter, object>> availableFilters) =>
            RecursiveFilteringRulesConverterToFilter<Element, Parameter>.ConstructRecursiveFilter(this, availableFilters).Belongs(element);
    }
}
