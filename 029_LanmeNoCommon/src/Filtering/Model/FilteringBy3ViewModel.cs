/*
 * The editable form of a stored three-rule filter: three rows, each offering the same filterable
 * properties; the first two rows show the boolean operation joining them to the next, the last one
 * hides it.
 */
using System.Collections.Generic;
using System.Windows;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.Common.Filtering.Model;

public class FilteringBy3ViewModel<TElement, TParameter, TValue>
{
    public FilterVmModel<TElement, TParameter, TValue> Filter1 { get; set; } = new FilterVmModel<TElement, TParameter, TValue>();
    public FilterVmModel<TElement, TParameter, TValue> Filter2 { get; set; } = new FilterVmModel<TElement, TParameter, TValue>();
    public FilterVmModel<TElement, TParameter, TValue> Filter3 { get; set; } = new FilterVmModel<TElement, TParameter, TValue>
    {
        BooleanOperationVisibility = Visibility.Collapsed,
    };

    /// <summary>Three empty rows offering the given properties (nothing chosen yet).</summary>
    public static FilteringBy3ViewModel<TElement, TParameter, TValue> ConstructFilteringViewModel(List<IFilterBy<TElement, TParameter, TValue>> availableFilters)
    {
        var vm = new FilteringBy3ViewModel<TElement, TParameter, TValue>();
        availableFilters ??= new List<IFilterBy<TElement, TParameter, TValue>>();
        vm.Filter1.AvailableFilters = availableFilters;
        vm.Filter2.AvailableFilters = availableFilters;
        vm.Filter3.AvailableFilters = availableFilters;
        return vm;
    }
}
