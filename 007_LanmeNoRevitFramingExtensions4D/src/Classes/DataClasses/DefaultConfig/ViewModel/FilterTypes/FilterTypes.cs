/*
 * Builds and persists the rows of a combined wall-type filter. FilterTypesViewModel creates one
 * editable row, either from the document's type parameters or from a supplied filter list, and
 * loads it from a PersistedFilterWithBooleanOperation. FilterTypesVm turns every filter in a
 * TypesFilter into such a row, places bracket labels around some of them and adds a button.
 * UpdateRuleParameters copies the rows back into the TypesFilter by position, and the button does
 * this before calling the refresh callback.
 */
using LanmeNo.BimCore.Filtering.FiltersBy;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Ac.Mui;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;

public class FilterTypesViewModel : FilterVmModel<Element, Autodesk.Revit.DB.Parameter, object>
{
    /// <summary>
    /// The empty filter is added before the parameter filters, and ProvideParameterFilters then
    /// sorts the whole list by name, so the empty filter's place in the list follows its name.
    /// </summary>
    public static FilterTypesViewModel GetDemoModel(Document doc, List<Autodesk.Revit.DB.Parameter> allTypeParameters, PersistedFilterWithBooleanOperation filter, bool booleanOperationIsVisible)
    {
        var demoModel = new FilterTypesViewModel();
        var emptyFilter = new EmptyFilterBy<Element, Autodesk.Revit.DB.Parameter>();
        demoModel.AvailableFilters.Add(emptyFilter);
        ProvideParameterFilters(demoModel, doc, allTypeParameters);
        demoModel.CurrentFilter = emptyFilter;
        // Setting CurrentFilter to the empty filter only gives a starting value. FillFilterFields
        // replaces it with the saved filter, or with null when no filter has the saved Guid.
        FillFilterFields(demoModel, filter, booleanOperationIsVisible);
        return demoModel;
    }

    public static FilterTypesViewModel GetFilterModel(List<IFilterBy<Element, Autodesk.Revit.DB.Parameter, object>> availableFilters, PersistedFilterWithBooleanOperation filter, bool booleanOperationIsVisible)
    {
        var demoModel = new FilterTypesViewModel();
        var emptyFilter = new EmptyFilterBy<Element, Autodesk.Revit.DB.Parameter>();
        // The caller's list is used as is, not copied, so the empty filter is added to that list
        // itself; passing the same list twice adds it twice.
        demoModel.AvailableFilters = availableFilters;
        demoModel.AvailableFilters.Add(emptyFilter);
        demoModel.CurrentFilter = emptyFilter;
        FillFilterFields(demoModel, filter, booleanOperationIsVisible);
        return demoModel;
    }
    public static void FillFilterFields(FilterTypesViewModel demoModel, PersistedFilterWithBooleanOperation filter, bool booleanOperationIsVisible)
    {
        // List.Find returns null when no Guid matches, so an unknown saved filter or criteria
        // leaves the row with nothing selected.
        demoModel.CurrentFilter =
                    demoModel.AvailableFilters.Find(x => x.Guid == filter.FilterByGuid);
        demoModel.CurrentCriteria =
            demoModel.AvailableCriterias.Find(x =>
                x.Guid == filter.FilterCriteriaGuid);
        var crit = filter.Criteria;
        // A saved CriteriaApi wins over the plain Criteria text and is converted back to display
        // form by the current filter's converter. If the filter or its converter is absent, the
        // null-conditional chain yields null instead of falling back to Criteria.
        if (filter.CriteriaApi != null)
        {
            crit = demoModel.CurrentFilter?.CriteriaValueConverterFromApi?.Convert(filter.CriteriaApi, true)
                .ToString();
        }
        demoModel.CurrentSearchTerm = crit;
        demoModel.CurrentBooleanOperation = filter.BooleanOperation;
        // CreateCustomJoinRuleParameters passes false only for the last row, which then hides its
        // boolean operation.
        if (!booleanOperationIsVisible)
        {
            demoModel.BooleanOperationVisibility = Visibility.Collapsed;
        }
    }

    public static void ProvideParameterFilters(FilterVmModel<Element, Autodesk.Revit.DB.Parameter, object> viewModel, Document doc, List<Autodesk.Revit.DB.Parameter> allTypeParameters)
    {
        foreach (var parameter in allTypeParameters)
        {
            if (ElementFilterByFactory.IsValidParameterForFiltering(parameter))
            {
                viewModel.AvailableFilters.Add(ElementFilterByFactory.GetParameterFilter(parameter, doc, false));
            }
        }

        // A new sorted list is assigned, so any other reference to the earlier list keeps the
        // unsorted order.
        viewModel.AvailableFilters = viewModel.AvailableFilters.OrderBy(x => x.Name).ToList();
    }
}

//Filter shows only Type Level
public class FilterTypesVm : RuleParameterProviderBase
{
    private readonly TypesFilter _typesFilter; 
    private Document _doc;
    private CustomConnectionBase _customConnection;
    /// <summary>
    /// This callback is invoked only after the rows are written back into _typesFilter, so the
    /// refresh reads the updated filters.
    /// </summary>
    private Action _refreshConfigBinding;

    [XmlIgnore]
    public ObservableCollectionEx<RuleParameterExtended> RuleParameters
    {
        get => _ruleParameters;
        set => _ruleParameters = value;
    }

    private bool _isInstanceConfiguration = true;
    private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new();

    public FilterTypesVm(TypesFilter typesFilter, Action refreshConfigBinding) : base(null)
    {
        _refreshConfigBinding = refreshConfigBinding;
        _typesFilter = typesFilter;
        TAG = "CustomHeaderSill";
        DisplayName = "Types Filter";
        StudsType = StudType.INVALID;
    }

    /// <summary>
    /// Adds one row per filter of _typesFilter, in that order, and then the activate button. With
    /// isModifyFrame set, every row and the button are read-only. An exception stops the build and
    /// keeps the rows added so far.
    /// </summary>
    public void CreateCustomJoinRuleParameters(Document doc, BeamTypesCahce beamCache, bool isModifyFrame = false)
    {
        try
        {
            var i = 0;
            var allParameters = beamCache.GetAllTypeParameters();
            foreach (var f in _typesFilter.Filters)
            {
                // The i++ in Name runs before ValueObject is evaluated, so the visibility test
                // sees the one-based position. With three filters, rows 0 and 1 show their boolean
                // operation, and row 2, where i equals 3, hides it.
                RuleParameters.Add(new RuleParameterExtended()
                {
                    Name = "filterTypesRulesExtended" + (i++),
                    ValueObject = FilterTypesViewModel.GetDemoModel(doc, allParameters, f, i != _typesFilter.Filters.Count),
                    ReadOnly = isModifyFrame
                });

                // With four filters the layout is row 0, an empty rule, "(", rows 1 and 2, ")",
                // row 3, so the second and third filters sit in brackets. With one or two filters
                // the ")" label is never added.
                if (i == 1)
                {
                    RuleParameters.Add(BottomPlateFrameInfoSingle.GetEmptyRule(GroupName));
                    RuleParameters.Add(RuleParameterExtended.CreateLabelTextParameter("roundBracketOpen", "("));
                }

                if (i == 3)
                {
                    RuleParameters.Add(RuleParameterExtended.CreateLabelTextParameter("roundBracketClose", ")"));
                }
            }

            // The button writes the rows back and then runs the refresh callback; its command is
            // always enabled.
            var command = new RuleParameterExtendedWithCommand()
            {
                Name = "pickElementToOffsetFrom",
                Command = new RelayCommandWithRS(param => { RefreshTypesInComboboxClicked();}, param => true),
                CommandCaption = Localization.GetString("labelActivateTypesFilter"),
                ReadOnly = isModifyFrame
            };
            RuleParameters.Add(command);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Does nothing when no callback was given, so in that case the rows are not written back here
    /// either.
    /// </summary>
    private void RefreshTypesInComboboxClicked()
    {
        if (_refreshConfigBinding != null)
        {
            UpdateRuleParameters();
            _refreshConfigBinding();
        }
    }

    /// <summary>
    /// Copies rows into _typesFilter.Filters by position: the n-th row whose name has the prefix
    /// set in CreateCustomJoinRuleParameters goes to Filters[n]. This relies on the rows having
    /// been added in filter order.
    /// </summary>
    public void UpdateRuleParameters()
    {
        try
        {
            var ruleParametersEx = RuleParameters.Where(x => x.Name.StartsWith("filterTypesRulesExtended"));
            var i = 0;
            foreach (var ruleParametersEx1 in ruleParametersEx)
            {
                var filterTypesViewModel = ruleParametersEx1.ValueObject as FilterTypesViewModel;
                if (filterTypesViewModel != null && filterTypesViewModel.CurrentCriteria != null && filterTypesViewModel.CurrentFilter != null)
                {
                    // A row with no current criteria or filter is skipped and keeps its saved
                    // values, while the remaining rows are still written back.
                    _typesFilter.Filters[i].FilterCriteriaGuid = filterTypesViewModel.CurrentCriteria.Guid;
                    _typesFilter.Filters[i].FilterByGuid = filterTypesViewModel.CurrentFilter.Guid;
                    var crit = filterTypesViewModel.CurrentSearchTerm;
                    // A failed conversion or a missing converter sets CriteriaApi to null, while
                    // Criteria below is still updated, and FillFilterFields then falls back to
                    // the Criteria text.
                    try
                    {
                        _typesFilter.Filters[i].CriteriaApi = filterTypesViewModel.CurrentFilter?.CriteriaValueConverterToApi
                            ?.Convert(crit, true).ToString();
                    }
                    catch
                    {
                        _typesFilter.Filters[i].CriteriaApi = null;
                    }

                    _typesFilter.Filters[i].Criteria = crit;
                    _typesFilter.Filters[i].BooleanOperation = filterTypesViewModel.CurrentBooleanOperation;
                }

                // The index advances for every prefixed row, even one without a
                // FilterTypesViewModel, so later rows still map to their own filter index.
                i++;
            }
        }
        catch
        {
            // ignored
        }
    }
}
