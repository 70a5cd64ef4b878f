/*
 * Coordinates the measure settings for one measure rule through one GroupingViewModel and five
 * MeasurementDetailsViewModel children. The children are created once in the constructor.
 * ChangeMeasureDetails pushes a new MeasureDetailsWrapper into each child and into the grouping
 * view model, then listens on that wrapper's event aggregator for MeasureSettingChanged. Each
 * event refreshes CustomTabHeaderColor, which is Active when any child's Measure flag is true, and
 * is forwarded to OnMeasureSettingChanged.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

public class MeasureDetailsViewModel : ViewModelBaseForDetails
{
    private readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionRepository;
    private readonly IGetRepositoryWithMaybe<DisplayModel> _filtersRepository;
    private readonly IRepositoryGetByIdGetForCategory<DisplayModel> _textNoteParametersRepository;
    private MeasureDetailsWrapper _measureDetails;

    /// <summary>
    /// For attaching to with the WeakActionEvent so that it doesn't leak memory
    /// </summary>
    public WeakAction<bool> OnMeasureSettingChanged;

    /// <summary>
    /// MeasureDetails stays null until ChangeMeasureDetails is called.
    /// </summary>
    public MeasureDetailsViewModel(GroupingViewModel groupingViewModel,
        IGetRepositoryWithMaybe<DisplayModel> dimensionRepository,
        IRepositoryGetByIdGetForCategory<DisplayModel> textNoteParametersRepository)
    {
        _dimensionRepository = dimensionRepository;
        GroupingViewModel = groupingViewModel;
        _textNoteParametersRepository = textNoteParametersRepository;
        Initalize();
    }

    public MeasureDetailsWrapper MeasureDetails
    {
        get => _measureDetails;
        set
        {
            _measureDetails = value;
            OnPropertyChanged(nameof(MeasureDetails));
        }
    }

    public GroupingViewModel GroupingViewModel { get; private set; }
    public MeasurementDetailsViewModel HorizontalDetailsViewModel { get; private set; }
    public MeasurementDetailsViewModel VerticalDetailsViewModel { get; private set; }
    public MeasurementDetailsViewModel LengthDetailsViewModel { get; private set; }
    public MeasurementDetailsViewModel DiagonalAcrossDetailsViewModel { get; private set; }
    public MeasurementDetailsViewModel TotalDiagonalDetailsViewModel { get; private set; }

    public CustomTabControlHeaderColor CustomTabHeaderColor
    {
        get
        {
            // Computed on each read, and a null child or null details counts as not measuring. For
            // example, if only the vertical details have Measure set to true, the getter returns
            // Active.
            if (HorizontalDetailsViewModel?.MeasurementDetails?.Measure == true ||
                VerticalDetailsViewModel?.MeasurementDetails?.Measure == true ||
                LengthDetailsViewModel?.MeasurementDetails?.Measure == true ||
                DiagonalAcrossDetailsViewModel?.MeasurementDetails?.Measure == true ||
                TotalDiagonalDetailsViewModel?.MeasurementDetails?.Measure == true
               )
                return CustomTabControlHeaderColor.Active;
            return CustomTabControlHeaderColor.Inactive;
        }
        // The assigned value is discarded; assigning only raises a notification so bindings
        // re-read the getter.
        set => OnPropertyChanged(nameof(CustomTabHeaderColor));
    }

    /// <summary>
    /// measureRule.Model must implement IRuleTaggingMeasure or the cast in the grouping call
    /// throws, and measureDetails must be non-null since its members are read directly.
    /// </summary>
    public void ChangeMeasureDetails(MeasureRuleWrapper measureRule, MeasureDetailsWrapper measureDetails,
        IGetRepositoryWithCategoryAndId<DisplayModel> groupRepository)
    {
        // Unsubscribing from the previous wrapper first stops a replaced wrapper from still
        // updating this view model. It also avoids a double subscription when the same wrapper is
        // passed again.
        if (MeasureDetails != null)
            MeasureDetails?.EventAggregator?.GetEvent<MeasureSettingChanged>()?.Unsubscribe(MeasureSettingChanged);

        MeasureDetails = measureDetails;
        HorizontalDetailsViewModel.ChangeMeasuremenetDetails(measureRule, measureDetails.HorizontalDetails);
        VerticalDetailsViewModel.ChangeMeasuremenetDetails(measureRule, measureDetails.VerticalDetails);
        LengthDetailsViewModel.ChangeMeasuremenetDetails(measureRule, measureDetails.LengthDetails);
        DiagonalAcrossDetailsViewModel.ChangeMeasuremenetDetails(measureRule, measureDetails.DiagonalAcrossDetails);
        TotalDiagonalDetailsViewModel.ChangeMeasuremenetDetails(measureRule, measureDetails.TotalDiagonalDetails);

        // A null filter, returned for section views, makes the grouping view model keep the
        // repository list unfiltered.
        var filterOut = RemoveIsFrontInViewGroupingIfNotSectionView(measureDetails.ViewType);

        // The children resolve their text note parameter category with the same factory call on
        // the same rule.
        GroupingViewModel.ChangeGroupingConfig(measureDetails.Grouping, groupRepository, DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid((IRuleTaggingMeasure)measureRule.Model), filterOut);

        OnPropertyChanged(nameof(CustomTabHeaderColor));

        // Subscribing last means events raised on this aggregator while the children are being
        // switched do not reach MeasureSettingChanged.
        MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Subscribe(MeasureSettingChanged);
    }

    private void MeasureSettingChanged(bool measure)
    {
        OnPropertyChanged(nameof(CustomTabHeaderColor));
        // The header color is refreshed even when no action is attached.
        OnMeasureSettingChanged?.Execute(measure);
    }

    public static Func<List<DisplayModel>, List<DisplayModel>> RemoveIsFrontInViewGroupingIfNotSectionView(ElementViewType viewType)
    {
        Func<List<DisplayModel>, List<DisplayModel>> removeIsFrontInView = null;
        // Returns null for section views, so callers must treat a null filter as keeping every
        // group.
        if (viewType != ElementViewType.Section)
            removeIsFrontInView = (List<DisplayModel> available) =>
            {
                // For example, in a non-section view the list [Length, Is Front in View, Is Front
                // in View] becomes a new list [Length]. The input list is left unmodified, and a
                // list without that name is returned as the same instance.
                if (available.Any(x => x.Name == "Is Front in View"))
                {
                    var copy = available.ToList();
                    copy.RemoveAll(x=>x.Name == "Is Front in View");
                    return copy;
                }

                return available;
            };
        return removeIsFrontInView;
    }

    private void Initalize()
    {
        InitializeViewModel();
    }

    /// <summary>
    /// Each child is created with displayTextNoteSettings false. ChangeMeasureDetails calls into
    /// all five, so they must exist before its first call.
    /// </summary>
    private void InitializeViewModel()
    {
        HorizontalDetailsViewModel = new MeasurementDetailsViewModel(_dimensionRepository, _filtersRepository,
            _textNoteParametersRepository, false);
        VerticalDetailsViewModel =
            new MeasurementDetailsViewModel(_dimensionRepository, _filtersRepository, _textNoteParametersRepository, false);
        LengthDetailsViewModel =
            new MeasurementDetailsViewModel(_dimensionRepository, _filtersRepository, _textNoteParametersRepository, false);
        DiagonalAcrossDetailsViewModel =
            new MeasurementDetailsViewModel(_dimensionRepository, _filtersRepository, _textNoteParametersRepository, false);
        TotalDiagonalDetailsViewModel =
            new MeasurementDetailsViewModel(_dimensionRepository, _filtersRepository, _textNoteParametersRepository, false);
    }
}
