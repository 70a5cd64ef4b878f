/*
 * One editable filter rule as a row shows it: the properties it can filter by and the one chosen,
 * the comparisons of that property and the one chosen, the text searched for, and the boolean
 * operation joining it to the next rule (hidden on the last row).
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Common.Filtering.Model;

public class FilterVmModel<T, TSource, TValue> : BindableBase
{
    private List<IFilterBy<T, TSource, TValue>> _availableFilters = new List<IFilterBy<T, TSource, TValue>>();
    private IFilterBy<T, TSource, TValue> _currentFilter;
    private List<ICriteriaComparer<T, TSource, TValue>> _availableCriterias = new List<ICriteriaComparer<T, TSource, TValue>>();
    private ICriteriaComparer<T, TSource, TValue> _currentCriteria;
    private string _currentSearchTerm;
    private FilterBooleanOperation _currentBooleanOperation = FilterBooleanOperation.And;
    private Visibility _booleanOperationVisibility = Visibility.Visible;

    public List<IFilterBy<T, TSource, TValue>> AvailableFilters
    {
        get => _availableFilters;
        set => SetProperty(ref _availableFilters, value);
    }

    /// <summary>The property filtered by; choosing one offers its comparisons, the first of them chosen.</summary>
    public IFilterBy<T, TSource, TValue> CurrentFilter
    {
        get => _currentFilter;
        set
        {
            if (!SetProperty(ref _currentFilter, value))
                return;
            AvailableCriterias = value?.Criterias ?? new List<ICriteriaComparer<T, TSource, TValue>>();
            CurrentCriteria = AvailableCriterias.FirstOrDefault();
        }
    }

    public List<ICriteriaComparer<T, TSource, TValue>> AvailableCriterias
    {
        get => _availableCriterias;
        set => SetProperty(ref _availableCriterias, value);
    }

    public ICriteriaComparer<T, TSource, TValue> CurrentCriteria
    {
        get => _currentCriteria;
        set => SetProperty(ref _currentCriteria, value);
    }

    public string CurrentSearchTerm
    {
        get => _currentSearchTerm;
        set => SetProperty(ref _currentSearchTerm, value);
    }

    public FilterBooleanOperation CurrentBooleanOperation
    {
        get => _currentBooleanOperation;
        set => SetProperty(ref _currentBooleanOperation, value);
    }

    public Visibility BooleanOperationVisibility
    {
        get => _booleanOperationVisibility;
        set => SetProperty(ref _booleanOperationVisibility, value);
    }
}
