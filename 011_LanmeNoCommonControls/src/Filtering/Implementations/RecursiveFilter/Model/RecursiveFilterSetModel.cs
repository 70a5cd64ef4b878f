/*
 * A stored set of filter rules joined by one boolean operation, which may hold further sets joined
 * in the same way.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;

namespace LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model
{
    public class RecursiveFilterSetModel
    {
        public FilterBooleanOperation BooleanOperation { get; set; } = FilterBooleanOperation.And;
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>();
        public List<RecursiveFilterSetModel> RecursiveSets { get; set; } = new List<RecursiveFilterSetModel>();

        /// <summary>The name shown for the set: set by its owner after an edit, from GetActiveFilterName.</summary>
        public string ActiveFilterName { get; set; } = string.Empty;

        /// <summary>Whether the set, or any set within it, holds a rule that filters by something.</summary>
        public bool HasFilters() =>
            (Filters?.Exists(f => !f.IsEmpty()) ?? false) || (RecursiveSets?.Exists(s => s.HasFilters()) ?? false);

        /// <summary>Whether the element passes the set's rules, read with the filters available.</summary>
        public bool Allow(Element element, List<IFilterBy<Element, Parameter, object>> availableFilters) =>
            RecursiveFilteringRulesConverterToFilter<Element, Parameter>.ConstructRecursiveFilter(this, availableFilters).Belongs(element);

        /// <summary>
        /// The criteria of the first rule that filters by something, looked for in the set's own rules
        /// and then in its nested sets in turn (as a three-rule filter shows its first rule's criteria);
        /// empty when none does.
        /// </summary>
        public string GetActiveFilterName()
        {
            PersistedFilterWithBooleanOperation first = Filters?.Find(f => !f.IsEmpty());
            if (first != null)
            {
                return first.Criteria ?? string.Empty;
            }
            foreach (RecursiveFilterSetModel set in RecursiveSets ?? new List<RecursiveFilterSetModel>())
            {
                string name = set.GetActiveFilterName();
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
            }
            return string.Empty;
        }

        /// <summary>The stored set the view model's rules and nested sets stand for.</summary>
        public static RecursiveFilterSetModel BuildModel<TElement, TParameter, TValue>(FilterSetViewModel<TElement, TParameter, TValue> viewModel) =>
            new RecursiveFilterSetModel
            {
                BooleanOperation = viewModel.BooleanOperation,
                Filters = viewModel.Filters.ToList(),
                RecursiveSets = viewModel.RecursiveSets.Select(BuildModel).ToList(),
            };
    }
}
