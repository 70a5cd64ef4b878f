/*
 * Shows the nearest-element measurement settings of a rule by splitting them into a horizontal and
 * a vertical child view model, both created in the constructor. ChangeMeasureDetails first
 * unsubscribes from the previous details' MeasureSettingChanged event, swaps in the new details,
 * sets tag visibility, forwards the horizontal and vertical parts to the children, and then
 * subscribes to the new details' event. When that event fires, the tab header color is
 * re-evaluated and the flag is passed on through OnMeasureSettingChanged. The header turns green
 * while either child has measuring switched on.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

public class NearestMeasureDetailsViewModel : ViewModelBaseForDetails
{
    private readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionRepository;
    private readonly IGetRepositoryWithMaybe<DisplayModel> _filtersRepository;
    private readonly IRepositoryGetByIdGetForCategory<DisplayModel> _textNoteParametersRepository;
    private MeasureNearDetailsWrapper _measureDetails;
    /// <summary>
    /// Optional callback that receives the flag from each MeasureSettingChanged event after the
    /// header color is refreshed.
    /// </summary>
    public WeakAction<bool> OnMeasureSettingChanged;
    /// <summary>
    /// Starts collapsed; ChangeMeasureDetails makes it visible only for RebarMeasureRule models.
    /// </summary>
    public Visibility TagVisibility { get; set; } = Visibility.Collapsed;

    public NearestMeasureDetailsViewModel(
        IGetRepositoryWithMaybe<DisplayModel> dimensionRepository,
        IRepositoryGetByIdGetForCategory<DisplayModel> textNoteParametersRepository)
    {
        _dimensionRepository = dimensionRepository;
        _textNoteParametersRepository = textNoteParametersRepository;

        Initalize();
    }

    public MeasureNearDetailsWrapper MeasureDetails
    {
        get { return _measureDetails; }
        set
        {
            _measureDetails = value;
            OnPropertyChanged(nameof(MeasureDetails));
        }
    }
    public NearestMeasurementDetailsViewModel HorizontalDetailsViewModel { get; private set; }
    public NearestMeasurementDetailsViewModel VerticalDetailsViewModel { get; private set; }
    public IEnumerable<DisplayModel> TagTypes { get; private set; }

    public void ChangeMeasureDetails(
        MeasureRuleWrapper measureRule,
        MeasureNearDetailsWrapper measureDetails,
        IGetRepositoryWithCategoryAndId<DisplayModel> groupRepository)
    {
        // Detaching from the old details first keeps their events from reaching this view model;
        // the null checks cover the first call, when no details are set yet.
        MeasureDetails?.EventAggregator
            ?.GetEvent<MeasureSettingChanged>()
            ?.Unsubscribe(MeasureSettingChanged);


        TagVisibility = measureRule.Model is RebarMeasureRule
            ? Visibility.Visible
            : Visibility.Collapsed;
        OnPropertyChanged(nameof(TagVisibility));
        MeasureDetails = measureDetails;

        // The children must exist here; InitializeViewModel creates them during construction.
        HorizontalDetailsViewModel.ChangeMeasuremenetDetails(
            measureRule, measureDetails.HorizontalDetails,
            groupRepository);

        VerticalDetailsViewModel.ChangeMeasuremenetDetails(
            measureRule, measureDetails.VerticalDetails,
            groupRepository);

        RemoveIsFrontInViewGroupingIfNotSectionView(measureDetails.ViewType);
        OnPropertyChanged(nameof(CustomTabHeaderColor));

        // The subscription is made after both children are updated, so the handler sees the new
        // state.
        MeasureDetails.EventAggregator
            .GetEvent<MeasureSettingChanged>()
            .Subscribe(MeasureSettingChanged);
    }

    private void MeasureSettingChanged(bool measure)
    {
        OnPropertyChanged(nameof(CustomTabHeaderColor));
        OnMeasureSettingChanged?.Execute(measure);
    }

    /// <summary>
    /// Returns null for the Section view; for any other view it returns a function that removes
    /// entries named "Is Front in View". For example, [A, Is Front in View] becomes a new list [A],
    /// while a list without that name is returned as the same instance.
    /// </summary>
    public static Func<List<DisplayModel>, List<DisplayModel>> RemoveIsFrontInViewGroupingIfNotSectionView(ElementViewType viewType)
    {
        Func<List<DisplayModel>, List<DisplayModel>> func = null;
        if (viewType != ElementViewType.Section)
        {
            func = delegate (List<DisplayModel> available)
            {
                if (available.Any((DisplayModel x) => x.Name == "Is Front in View"))
                {
                    List<DisplayModel> list = available.ToList();
                    list.RemoveAll((DisplayModel x) => x.Name == "Is Front in View");
                    return list;
                }

                return available;
            };
        }

        return func;
    }

    private void Initalize()
    {
        InitializeViewModel();
    }

    private void InitializeViewModel()
    {
        // Both children share the same dimension, filter and text-note parameter repositories.
        HorizontalDetailsViewModel = new (_dimensionRepository, _filtersRepository, _textNoteParametersRepository);
        VerticalDetailsViewModel = new (_dimensionRepository, _filtersRepository, _textNoteParametersRepository);
    }

    /// <summary>
    /// Green when the horizontal or the vertical child has Measure set to true; a missing child or
    /// details counts as false.
    /// </summary>
    public CustomTabControlHeaderColor CustomTabHeaderColor
    {
        get => HorizontalDetailsViewModel?.MeasurementDetails?.Measure == true || VerticalDetailsViewModel?.MeasurementDetails?.Measure == true
            ? CustomTabControlHeaderColor.Green
            : CustomTabControlHeaderColor.Normal;

        // The assigned value is ignored; setting only asks bindings to re-read the computed color.
        set {OnPropertyChanged(nameof(CustomTabHeaderColor));}
    }
}
