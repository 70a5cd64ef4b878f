/*
 * Backs the panel that edits the shared settings of one measure rule, and keeps a display list of
 * every rule's shared settings. Construction stores the grouping and filtering child view models,
 * fills the option lists, reads dimension types once and subscribes to two aggregator events that
 * rebuild the display list. ChangeTotalMeasureDetails runs when another rule is selected. It
 * detaches from the previous rule, rebuilds the filter, grouping, rebar and combobox
 * sub-view-models from the new rule's model, sets visibilities, and then attaches to the new rule.
 * While it is attached, a change to the rule's MeasureDetails property is rebroadcast as an
 * order-change event.
 */
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Model;
using LanmeNo.ElementUtils;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using MeasureConfigurationWrapper = LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.MeasureConfigurationWrapper;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public class CommonMeasureDetailsViewModel : ViewModelBaseForDetails
    {
        #region Private Fields
        /// <summary>
        /// Used to subscribe to the configuration and rule-order events, and to publish the
        /// details-order event.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Read once at construction into DimensionTypes, and passed again to
        /// LoadDimensionDisplayModels on every rule switch.
        /// </summary>
        private readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionTypesRepository;
        private CommonMeasureDetailsWrapper _commonMeasureDetails;
        private MeasureRuleWrapper _measureRule;
        private IEnumerable<CommonMeasureDetailsDisplay> _allCommonMeasureDetails;
        private Visibility _frontBackFilterVisibility;
        private bool _joinSameDirectionDimensionsAcrossCategories;
        /// <summary>
        /// These start as parameterless instances so bindings have a target before the first rule
        /// is chosen; each rule switch replaces them with instances built on that rule's
        /// element-filter config.
        /// </summary>
        private RevitStructuralMaterialWithNoneComboboxVm _structuralMaterialFilterVm = new RevitStructuralMaterialWithNoneComboboxVm();
        private PointBasedFaceOrHostedFilterComboboxVm _pointBasedFaceOrHostedFilterVm = new PointBasedFaceOrHostedFilterComboboxVm();
        private RebarCommonMeasureSettingsWrapper _rebarCommonMeasureSettingsVm;
        #endregion

        #region Public Properties

        /// <summary>
        /// The setter is private and raises no notification, so the rule switch raises the
        /// notification by hand after replacing the instance.
        /// </summary>
        public NestedElementsFilteringComboboxVm NestedElementsConfigVm { get; private set; } = new NestedElementsFilteringComboboxVm();


        #region Construction and Initialzation


        /// <summary>
        /// The grouping and filtering view models passed in are kept for the life of this object
        /// and are reconfigured, not recreated, on each rule switch.
        /// </summary>
        public CommonMeasureDetailsViewModel(GroupingViewModel groupingViewModel
, FilteringViewModel filteringViewModel
, IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository
, IEventAggregator eventAggregator)
        {
            GroupingViewModel = groupingViewModel;
            FilteringViewModel = filteringViewModel;
            _dimensionTypesRepository = dimensionTypesRepository;
            _eventAggregator = eventAggregator;

            // Must run after the repository and aggregator are stored, because it reads from the
            // first and subscribes through the second.
            Initialize();
        }


        public MeasureRuleWrapper MeasureRule
        {
            get => _measureRule;
            set
            {
                _measureRule = value;
                OnPropertyChanged(nameof(MeasureRule));
            }
        }

        public CommonMeasureDetailsWrapper CommonMeasureDetails
        {
            get => _commonMeasureDetails;
            set
            {
                _commonMeasureDetails = value;
                OnPropertyChanged(nameof(CommonMeasureDetails));
            }
        }

        public IEnumerable<CommonMeasureDetailsDisplay> AllCommonMeasureDetails
        {
            get => _allCommonMeasureDetails;
            set
            {
                _allCommonMeasureDetails = value;
                OnPropertyChanged(nameof(AllCommonMeasureDetails));
            }
        }
        public bool JoinSameDirectionDimensionsAcrossCategories
        {
            get => _joinSameDirectionDimensionsAcrossCategories;
            set
            {
                _joinSameDirectionDimensionsAcrossCategories = value;
                OnPropertyChanged(nameof(JoinSameDirectionDimensionsAcrossCategories));
            }
        }

        public TextNotes.MainTextNoteSettingsViewModel TextNoteSettingsViewModel { get; set; }

        /// <summary>
        /// These hold only Left/Right and Up/Down, are filled once in InitializeSources, and are
        /// never reassigned afterwards.
        /// </summary>
        public IReadOnlyCollection<HorizontalDirection> TotalHorizontalSides { get; private set; }
        public IReadOnlyCollection<VerticalDirection> TotalVerticalSides { get; private set; }
        public IEnumerable<DisplayModel> DimensionTypes { get; private set; }
        public IEnumerable<IncludeElementsForMeasure> AvailableIncludes { get; private set; }
        public IEnumerable<MeasureFrontBackElements> AvailableFrontBackFilters { get; private set; }
        public GroupingViewModel GroupingViewModel { get; private set; }
        public FilteringViewModel FilteringViewModel { get; private set; }

        public RevitStructuralMaterialWithNoneComboboxVm StructuralMaterialFilterVm
        {
            get => _structuralMaterialFilterVm;
            private set
            {
                _structuralMaterialFilterVm = value;
                OnPropertyChanged(nameof(StructuralMaterialFilterVm));
            }
        }

        public PointBasedFaceOrHostedFilterComboboxVm PointBasedFaceOrHostedFilterVm
        {
            get => _pointBasedFaceOrHostedFilterVm;
            private set
            {
                _pointBasedFaceOrHostedFilterVm = value;
                OnPropertyChanged(nameof(PointBasedFaceOrHostedFilterVm));
            }
        }

        public RebarCommonMeasureSettingsWrapper RebarCommonMeasureSettingsVm
        {
            get => _rebarCommonMeasureSettingsVm;
            private set
            {
                _rebarCommonMeasureSettingsVm = value;
                OnPropertyChanged(nameof(RebarCommonMeasureSettingsVm));
            }
        }
        #endregion

        #endregion       

        #region Public Methods

        /// <summary>
        /// The caller passes the newly selected rule; the two repositories supply the grouping
        /// choices and the parameter filters for the rule's filter category. Every sub-view-model
        /// is rebuilt from the given rule, so nothing from the previous rule carries over except
        /// the shared grouping and filtering view models, which are reconfigured.
        /// </summary>
        public void ChangeTotalMeasureDetails(
            MeasureRuleWrapper measureRule
            , IGetRepositoryWithCategoryAndId<DisplayModel> groupRepository
            , IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository)
        {
            // Null only on the first call. Detaching first stops the old rule's property changes
            // from publishing order events once it is no longer shown.
            if (MeasureRule != null)
                UnsubscribeHandlers(MeasureRule);

            var commonMeasureDetails = measureRule.CommonMeasureDetails;

            // The category is cast to long because the repository looks filters up by a numeric
            // category key.
            var availableFilters =
                availableParameterFiltersRepository.GetForCatagory((long)measureRule.Model.FilterParameterCategory);

            commonMeasureDetails.FilterSetVm = FilterSetViewModel<Element, Parameter, object>
                .ConstructFilteringViewModel(availableFilters
                ,measureRule.CommonMeasureDetails.Model.HostFilter);

            // A host filter with no conditions gets one empty rule added, so the editor does not
            // open with nothing to fill in.
            if (!measureRule.CommonMeasureDetails.Model.HostFilter.HasFilters())
                commonMeasureDetails.FilterSetVm.ExecuteAddRuleCommand(commonMeasureDetails.FilterSetVm);


            // The filter list holds exactly this one filter set.
            commonMeasureDetails.Filters = new List<FilterSetViewModel<Element, Parameter, object>>()
            {
                commonMeasureDetails.FilterSetVm
            };

            // The grouping options are trimmed for a fixed 3D view type, not for the rule's own
            // view.
            GroupingViewModel.ChangeGroupingConfig(
                commonMeasureDetails.GroupingConfig,
                groupRepository,
                measureRule.Category,
                MeasureDetailsViewModel.RemoveIsFrontInViewGroupingIfNotSectionView(ElementViewType.ThreeD));

             FilteringViewModel
                  .ChangeFilteringConfig(availableParameterFiltersRepository, measureRule.Model, commonMeasureDetails);


            // Rebar settings exist only for rebar rules. Other rules set the wrapper to null, so
            // bindings to it find nothing.
            if (measureRule.Model is RebarMeasureRule rrule)
            {
                RebarCommonMeasureSettingsVm = new RebarCommonMeasureSettingsWrapper(rrule.RebarCommonSettings);
            }
            else
            {
                RebarCommonMeasureSettingsVm = null;
            }

            StructuralMaterialFilterVm = new RevitStructuralMaterialWithNoneComboboxVm(commonMeasureDetails.Model.FilterElementsConfig);

            NestedElementsConfigVm = new NestedElementsFilteringComboboxVm(commonMeasureDetails.Model.NestedElementsConfig);
            OnPropertyChanged(nameof(NestedElementsConfigVm));


            // A fresh instance is built on every switch. It is made visible only for face- or
            // host-point-based rules; otherwise it keeps whatever visibility its constructor
            // gives.
            PointBasedFaceOrHostedFilterVm = new PointBasedFaceOrHostedFilterComboboxVm(commonMeasureDetails.Model.FilterElementsConfig);


            if (measureRule.Model.IsFaceOrHostPointBasedDetails())
                PointBasedFaceOrHostedFilterVm.SetVisibility(Visibility.Visible);

            // The structural-material and nested-element combos are shown and hidden together,
            // based on the same test.
            if (measureRule.Model.IsStrMaterialFiterVisible())
            {
                StructuralMaterialFilterVm.SetVisibility(Visibility.Visible);
                NestedElementsConfigVm.SetVisibility(Visibility.Visible);
            }
            else
            {
                StructuralMaterialFilterVm.SetVisibility(Visibility.Collapsed);
                NestedElementsConfigVm.SetVisibility(Visibility.Collapsed);
            }


            if (measureRule.Model.IsFrontInViewFilterVisible())
                FrontBackFilterVisibility = Visibility.Visible;
            else
                FrontBackFilterVisibility = Visibility.Collapsed;

            // Assigned before the dimension type is resolved and before subscribing, since both
            // steps read these properties.
            CommonMeasureDetails = commonMeasureDetails;
            MeasureRule = measureRule;

            // Reconciles the wrapper's stored dimension type with the list loaded at construction,
            // and writes the result back onto the wrapper.
            CommonMeasureDetails.DimensionType = LoadDimensionDisplayModels(
           _dimensionTypesRepository,
           DimensionTypes, CommonMeasureDetails.DimensionType);


            // Attaches to the new rule only after all sub-view-models have been built for it.
            SubscribeHandlers(MeasureRule);
        }
        #endregion

        #region Private Methods

        private void SubscribeHandlers(MeasureRuleWrapper measureRule)
        {
            measureRule.PropertyChanged += NotifyOrderChanged;
        }

        private void UnsubscribeHandlers(MeasureRuleWrapper measureRule)
        {
            measureRule.PropertyChanged -= NotifyOrderChanged;
        }
        /// <summary>
        /// Filters PropertyChanged by name, so only a change reported as MeasureDetails publishes
        /// the parameterless details-order event; any other property change is ignored.
        /// </summary>
        private void NotifyOrderChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MeasureDetails))
                _eventAggregator.GetEvent<MeasureDetailsOrderChangeEvent>().Publish();
        }

        /// <summary>
        /// Handles a whole configuration change by rebuilding the display list from that
        /// configuration's rules.
        /// </summary>
        private void ConfigurationChanged(MeasureConfigurationWrapper measureConfig)
        {
            MeasureRuleOrderChanged(measureConfig.Model.Rules);
        }


        /// <summary>
        /// Rules whose category is grids or levels are left out. The rest are grouped by their
        /// category text followed by their GroupId text. For example, two rules with the same
        /// category and GroupId 3 form one group, and each appears as "Name : DisplayName". A rule
        /// that is alone in its group appears under its Name only.
        /// </summary>
        private void MeasureRuleOrderChanged(IEnumerable<MeasureRule> measureRules)
        {
            var allMeasureDetailsDisplay = new List<CommonMeasureDetailsDisplay>();

            foreach (var measureRuleGroup in measureRules.Where(rule =>
                         !rule.Category.IsCategoryOneOf(BuiltInCategory.OST_Grids,
                             BuiltInCategory.OST_Levels)).GroupBy(x => x.Category.ToString() + x.GroupId.ToString()))
            {
                if (measureRuleGroup.Count() == 1)
                {
                    var measureRule = measureRuleGroup.FirstOrDefault();

                    // The boolean passed in is true when the rule has more than one
                    // measure-details entry. For example, a rule with two entries passes true, and
                    // a rule with one entry passes false.
                    allMeasureDetailsDisplay.Add(new CommonMeasureDetailsDisplay(measureRule.Name,
                        new CommonMeasureDetailsWrapper(measureRule.CommonDetails, measureRule.MeasureDetails.Count() > 1)));

                    continue;
                }


                var index = 1;

                foreach (var rule in measureRuleGroup)
                {
                    var name = rule.Name + " : " + rule.DisplayName;

                    allMeasureDetailsDisplay.Add(new CommonMeasureDetailsDisplay(name,
                        new CommonMeasureDetailsWrapper(rule.CommonDetails, rule.MeasureDetails.Count() > 1)));
                    index++;

                }
            }

            // Replaces the whole list, which raises a single change notification rather than one
            // per item.
            AllCommonMeasureDetails = allMeasureDetailsDisplay;
        }

        /// <summary>
        /// Sources and dimension types are loaded before the subscriptions, so they are in place
        /// before any event can reach the handlers.
        /// </summary>
        private void Initialize()
        {
            InitializeSources();
            LoadDimensionTypes();

            SubscribeEvents();
        }
        private void InitializeSources()
        {
            // Enum.GetValues returns an array of the enum's own type, so the cast to the typed
            // array succeeds; every declared value is offered.
            AvailableIncludes = (IncludeElementsForMeasure[])System.Enum.GetValues(typeof(IncludeElementsForMeasure));
            AvailableFrontBackFilters = (MeasureFrontBackElements[])System.Enum.GetValues(typeof(MeasureFrontBackElements));
            TotalHorizontalSides = new HorizontalDirection[]
            {
                HorizontalDirection.Left,
                HorizontalDirection.Right,
            };

            TotalVerticalSides = new VerticalDirection[]
            {
                VerticalDirection.Up,
                VerticalDirection.Down
            };
        }
        /// <summary>
        /// Set on every rule switch from the rule's front-in-view test.
        /// </summary>
        public Visibility FrontBackFilterVisibility
        {
            get => _frontBackFilterVisibility;
            set
            {
                _frontBackFilterVisibility = value;
                OnPropertyChanged(nameof(FrontBackFilterVisibility));
            }
        }
        private void LoadDimensionTypes()
        {
            // Read once here; later rule switches reuse this list instead of querying the
            // repository again.
            DimensionTypes = _dimensionTypesRepository.Get();
        }


        #endregion

        #region Event Handlers
        /// <summary>
        /// Both events end in MeasureRuleOrderChanged. The configuration event reaches it through
        /// the configuration's Rules, and the rules-order event calls it directly with a rule
        /// sequence.
        /// </summary>
        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(ConfigurationChanged);
            _eventAggregator.GetEvent<MeasureRulesOrderChangeEvent>().Subscribe(MeasureRuleOrderChanged);
        }
        #endregion
    }
}
