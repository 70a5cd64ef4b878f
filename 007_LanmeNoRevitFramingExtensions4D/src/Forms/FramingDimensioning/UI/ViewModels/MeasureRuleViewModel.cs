/*
 * Loads a selected measure rule into a set of child view models: the shared common details, their
 * text-note settings, and one details view model each for the horizontal, vertical, section,
 * diagonal, parallel-section and nearest-element views. A top-level instance receives rules
 * through MeasureRuleChangeEvent, while nested instances are driven by their parent, which
 * forwards each inner rule by position. On every change it builds a dimension-group repository
 * that strips the id sets from the groups and filters them by whether the rule is point based, and
 * it hands that one repository to all the children. Any exception during the update is shown in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.DataAccess.DecoratingRepositories;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;
using Autodesk.Revit.DB;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

public class MeasureRuleViewModel : ViewModelBaseForDetails
{
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Group source whose entries carry a set of longs; ChangeMeasureRule wraps it anew on each
    /// call instead of passing it to children directly.
    /// </summary>
    private readonly IGetRepositoryWithCategoryAndId<DisplayModel<HashSet<long>>> _dimensionGroupRepository;
    private readonly IRepositoryGetForCategory<Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>> _availableParameterFiltersRepository;

    /// <summary>
    /// The text-note settings are attached to the common details here because ChangeMeasureRule
    /// later reaches them only through CommonDetailsViewModel.TextNoteSettingsViewModel.
    /// </summary>
    public MeasureRuleViewModel(CommonMeasureDetailsViewModel detailsViewModel,
        MainTextNoteSettingsViewModel textNoteSettingsViewModel,
        MeasureDetailsViewModel horizontalViewModel,
        MeasureDetailsViewModel verticalViewModel,
        MeasureDetailsViewModel sectionViewModel,
        MeasureDetailsViewModel diagonalViewModel,
        MeasureDetailsViewModel parallelSectionViewModel,
        NearestMeasureDetailsViewModel nearestViewModel,
        IGetRepositoryWithCategoryAndId<DisplayModel<HashSet<long>>> dimensionGroupRepository,
        IRepositoryGetForCategory<Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository,
        IEventAggregator eventAggregator,
        bool isNested
    )
    {
        _isNested = isNested;
        CommonDetailsViewModel = detailsViewModel;
        CommonDetailsViewModel.TextNoteSettingsViewModel = textNoteSettingsViewModel;
        HorizontalViewModel = horizontalViewModel;
        VerticalViewModel = verticalViewModel;
        SectionViewModel = sectionViewModel;
        DiagonalViewModel = diagonalViewModel;
        ParallelSectionViewModel = parallelSectionViewModel;
        NearestViewModel = nearestViewModel;
        _dimensionGroupRepository = dimensionGroupRepository;
        _availableParameterFiltersRepository = availableParameterFiltersRepository;
        _eventAggregator = eventAggregator;

        // Runs last because SubscribeEvents reads _isNested and _eventAggregator, which must
        // already be assigned.
        Initialize();
    }

    /// <summary>
    /// Matched to rule.InnerMeasureRules by index, so it must hold at least as many entries as the
    /// rule has inner rules; otherwise the indexing throws and the catch shows the message.
    /// </summary>
    public List<MeasureRuleViewModel> InnerMeasureRules { get; set; }

    /// <summary>
    /// Predicates on a group id: the default accepts every id, the other rejects ids "3" and "4";
    /// ChangeMeasureRule picks one per rule.
    /// </summary>
    private Func<String,bool> _groupFilterForNotPointRules, _defaultGroupFilter;
    /// <summary>
    /// When true the instance does not listen for MeasureRuleChangeEvent and only changes when a
    /// parent calls ChangeMeasureRule.
    /// </summary>
    private bool _isNested;

    public CommonMeasureDetailsViewModel CommonDetailsViewModel { get; private set; }
    /// <summary>
    /// Set only while the current rule's model is a RebarMeasureRule, otherwise null.
    /// </summary>
    public RebarCommonMeasureSettingsWrapper RebarCommonMeasureSettingsVm { get; private set; }

    public MeasureDetailsViewModel HorizontalViewModel { get; private set; }
    public MeasureDetailsViewModel VerticalViewModel { get; private set; }
    public MeasureDetailsViewModel SectionViewModel { get; private set; }
    public MeasureDetailsViewModel DiagonalViewModel { get; private set; }
    public MeasureDetailsViewModel ParallelSectionViewModel { get; private set; }
    public NearestMeasureDetailsViewModel NearestViewModel { get; set; }

    public void ChangeMeasureRule(MeasureRuleWrapper rule)
    {
        try
        {
            // For example, a point-based rule keeps every group, while any other rule drops the
            // groups with ids "3" and "4".
            var groupFilter = rule.IsPointBased ? _defaultGroupFilter : _groupFilterForNotPointRules;
            // Each group is mapped to a plain DisplayModel(Id, Name) and filtered, then cached by
            // Id; it is rebuilt per call so the filter matches the current rule.
            var groupRepository = new CachedGetRepositoryWithCategory<DisplayModel>(
                    new CastRepositoryWithCategory<DisplayModel<HashSet<long>>, DisplayModel>(_dimensionGroupRepository,
                        m => { return new DisplayModel(m.Id, m.Name); },
                        m => { return groupFilter(m.Id); }),
                m => m.Id);

            // For a nested rule only the inner view models are updated; this instance's own common
            // and per-view details keep their previous content.
            if (rule.IsNestedRule())
            {
                if (InnerMeasureRules == null)
                    InnerMeasureRules = new List<MeasureRuleViewModel>();

                var i = 0;
                foreach (var innerMeasureRule in rule.InnerMeasureRules)
                {
                    InnerMeasureRules[i].ChangeMeasureRule(innerMeasureRule);
                    i++;
                }
            }
            else
            {
                if (rule.Model is RebarMeasureRule commonMeasureRule)
                {
                    RebarCommonMeasureSettingsVm = new RebarCommonMeasureSettingsWrapper(commonMeasureRule.RebarCommonSettings);
                }
                else
                {
                    RebarCommonMeasureSettingsVm = null;
                    RebarCommonMeasureSettingsVm = null;
                }
                // Common details are loaded before the per-view children, all sharing the same
                // groupRepository.
                CommonDetailsViewModel.ChangeTotalMeasureDetails(
                    rule,
                    groupRepository,
                    _availableParameterFiltersRepository
                );

                CommonDetailsViewModel.TextNoteSettingsViewModel.ConfigurationChanged(rule.GeneralTextNoteSettings);

                // Each view takes the first MeasureDetails entry with its ViewType; if the rule
                // has none, that child keeps its previous details.
                ChangeMeasureDetails(rule, ElementViewType.Horizontal, md => HorizontalViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                ChangeMeasureDetails(rule, ElementViewType.Vertical, md => VerticalViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                ChangeMeasureDetails(rule, ElementViewType.Section, md => SectionViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                ChangeMeasureDetails(rule, ElementViewType.Diagonal, md => DiagonalViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                ChangeMeasureDetails(rule, ElementViewType.ParallelSection, md => ParallelSectionViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                // The typed lambda parameter selects the overload that reads rule.NearDetails
                // instead of searching MeasureDetails.
                ChangeMeasureDetails(rule, ElementViewType.NearestElement, (MeasureNearDetailsWrapper md) => NearestViewModel.ChangeMeasureDetails(rule, md, groupRepository));
            }
        }
        catch (System.Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void ChangeMeasureDetails(MeasureRuleWrapper measureRule,
        ElementViewType viewType, Action<MeasureDetailsWrapper> changeAction)
    {
        var measureDetails = measureRule.MeasureDetails.FirstOrDefault(md => md.ViewType == viewType);
        if (measureDetails != null)
            changeAction(measureDetails);
    }

    private void ChangeMeasureDetails(MeasureRuleWrapper measureRule,
    ElementViewType viewType, Action<MeasureNearDetailsWrapper> changeAction)
    {
        // Nearest-element details live in their own NearDetails property; when it is null the
        // child is left as it was.
        if (measureRule.NearDetails != null)
            changeAction(measureRule.NearDetails);
    }

    private void Initialize()
    {
        SubscribeEvents();

        // Captured by the non-point filter, so the same set serves every later call.
        var ignoreGroups = new HashSet<string>() { "3", "4" };
        _defaultGroupFilter =
                   new Func<String, bool>((s) => { return true; });
        _groupFilterForNotPointRules =
                   new Func<String, bool>((s) => { return !ignoreGroups.Contains(s); });

    }

    private void SubscribeEvents()
    {
        // Nested instances skip the subscription so a rule change reaches them only once, through
        // their parent.
        if (!_isNested)
            _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Subscribe(ChangeMeasureRule);
    }
}
