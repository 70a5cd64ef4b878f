/*
 * The editable form of a RecursiveFilterSetModel: the rules of one set, the boolean operation joining
 * them, the nested sets and the filterable properties a rule may pick from. Built from a stored model
 * (rules copied, so edits leave the model as it was until RecursiveFilterSetModel.BuildModel reads
 * them back).
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;

namespace LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel
{
    public class FilterSetViewModel<TElement, TParameter, TValue>
    {
        public FilterSetViewModel<TElement, TParameter, TValue> Parent { get; set; }
        public List<IFilterBy<TElement, TParameter, TValue>> AvailableFilters { get; set; } = new List<IFilterBy<TElement, TParameter, TValue>>();
        public FilterBooleanOperation BooleanOperation { get; set; } = FilterBooleanOperation.And;
        public ObservableCollection<PersistedFilterWithBooleanOperation> Filters { get; set; } = new ObservableCollection<PersistedFilterWithBooleanOperation>();
        public ObservableCollection<FilterSetViewModel<TElement, TParameter, TValue>> RecursiveSets { get; set; } = new ObservableCollection<FilterSetViewModel<TElement, TParameter, TValue>>();

        /// <summary>The view model of the stored set and its nested sets, offering the given properties.</summary>
        public static FilterSetViewModel<TElement, TParameter, TValue> ConstructFilteringViewModel(
            List<IFilterBy<TElement, TParameter, TValue>> availableFilters, RecursiveFilterSetModel model,
            FilterSetViewModel<TElement, TParameter, TValue> parent = null)
        {
            var vm = new FilterSetViewModel<TElement, TParameter, TValue>
            {
                Parent = parent,
                AvailableFilters = availableFilters ?? new List<IFilterBy<TElement, TParameter, TValue>>(),
            };
            if (model == null)
            {
                return vm;
            }
            vm.BooleanOperation = model.BooleanOperation;
            foreach (PersistedFilterWithBooleanOperation filter in model.Filters ?? new List<PersistedFilterWithBooleanOperation>())
            {
                vm.Filters.Add(new PersistedFilterWithBooleanOperation
                {
                    FilterByGuid = filter.FilterByGuid,
                    FilterCriteriaGuid = filter.FilterCriteriaGuid,
                    Criteria = filter.Criteria,
                    CriteriaApi = filter.CriteriaApi,
                    BooleanOperation = filter.BooleanOperation,
                });
            }
            foreach (RecursiveFilterSetModel set in model.RecursiveSets ?? new List<RecursiveFilterSetModel>())
            {
                vm.RecursiveSets.Add(ConstructFilteringViewModel(vm.AvailableFilters, set, vm));
            }
            return vm;
        }

        /// <summary>Adds a rule that filters by nothing yet to the set given (the command's parameter).</summary>
        public void ExecuteAddRuleCommand(object param)
        {
            if (param is FilterSetViewModel<TElement, TParameter, TValue> set)
            {
                set.Filters.Add(PersitedFilterWithBooleanOperationManager<TElement, TParameter>.GetNone());
            }
        }
    }
}
