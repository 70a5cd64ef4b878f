/*
 * The filtering section of a rule's common details: the category whose parameters the rule's host
 * filter offers (a combo box) and the host filter itself. Choosing another category offers that
 * category's parameters to the filter being edited, keeping the rules already set.
 */
using System.Collections.Generic;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Autodesk.Revit.DB;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

public class FilteringViewModel : ViewModelBaseForDetails
{
    /// <summary>
    /// The aggregator is handed to every category combo box view model built here, and category
    /// changes are received through it.
    /// </summary>
    private readonly IEventAggregator _eventAggregator;
    private IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> _availableParameterFiltersRepository;
    /// <summary>
    /// Null until ChangeFilteringConfig first runs; CategoriesForParametersChanged does nothing
    /// while it is null.
    /// </summary>
    private MeasureRule _rule;
    private FilterParametersCategoryComboboxVm _filterParametersCategoryVm;

    public FilteringViewModel(IEventAggregator eventAggregator)
    {
        _eventAggregator = eventAggregator;
        _eventAggregator.GetEvent<CategoriesForParametersChangedEvent>().Subscribe(CategoriesForParametersChanged);
    }

    public CommonMeasureDetailsWrapper CommonMeasureDetails { get; private set; }

    public FilterParametersCategoryComboboxVm FilterParametersCategoryVm
    {
        get => _filterParametersCategoryVm;
        private set
        {
            _filterParametersCategoryVm = value;
            OnPropertyChanged(nameof(FilterParametersCategoryVm));
        }
    }

    /// <summary>
    /// Must be called for each newly shown rule before category changes have any effect; it builds
    /// a new combo box for that rule rather than reusing the old one.
    /// </summary>
    public void ChangeFilteringConfig(
        IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository,
        MeasureRule rule,
        CommonMeasureDetailsWrapper commonMeasureDetails)
    {
        _availableParameterFiltersRepository = availableParameterFiltersRepository;
        _rule = rule;
        CommonMeasureDetails = commonMeasureDetails;
        FilterParametersCategoryVm = new FilterParametersCategoryComboboxVm(rule, _eventAggregator);
        OnPropertyChanged(nameof(CommonMeasureDetails));
    }

    private void CategoriesForParametersChanged()
    {
        // Nothing to rebuild before a rule is set, or when the details carry no filter set.
        if (_rule == null || CommonMeasureDetails?.FilterSetVm == null)
            return;

        // The edited filter is captured as a model before its view model is replaced, so
        // conditions set so far carry over to the new category.
        var edited = RecursiveFilterSetModel.BuildModel(CommonMeasureDetails.FilterSetVm);
        // The offered parameters come from the rule's current FilterParameterCategory, read at the
        // time the event arrives.
        CommonMeasureDetails.FilterSetVm = FilterSetViewModel<Element, Parameter, object>.ConstructFilteringViewModel(
            _availableParameterFiltersRepository.GetForCatagory((long)_rule.FilterParameterCategory), edited);
        // Filters is replaced by a one-item list so views bound to it show the rebuilt filter set.
        CommonMeasureDetails.Filters = new List<FilterSetViewModel<Element, Parameter, object>> { CommonMeasureDetails.FilterSetVm };
    }
}
