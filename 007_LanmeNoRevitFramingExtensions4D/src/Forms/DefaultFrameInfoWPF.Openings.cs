/*
 * Adds more constructors and helpers to the framing settings window. Each constructor chains to
 * the (host type, types filter) constructor and builds treeTabs with one tab of rule-parameter
 * view models. These are the wall opening framing tab for system openings, doors and windows, the
 * joined-opening tab for two openings joined together, and a single workshop drawing tab. The
 * helpers show or hide the types filter and push tool settings to the shared configuration. They
 * also react to the find-types-by-id rule by enabling or disabling the main window's Cancel
 * button, and re-raise change notifications on the nogging and bracing view models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.ElementUtils.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Builds the framing tab for one wall opening kind. _formWindow is assigned before
        /// OpeningVmsManager is created because the manager receives it. openingConfig gets its own
        /// rule parameters before the manager builds its rule parameters from the same config.
        /// </summary>
        public DefaultFrameInfoWPF(
            WallOpeningType openingType,
            TypesFilter typesFilter,
            bool extendEndsEnabled,
            DefaultFrameInfo defaultsFrameInfo,
            FrameInfoOpeningConfig openingConfig,
            Document doc,
            BeamTypesCahce beamCache,
            MainWindow mainWindow,
            FrameHostType ft,
            ConfigurationType ct,
            StructuralMaterialType mt)
            : this(ft, typesFilter)
        {
            // Passed to the manager's CreateRuleParameters, so door-specific rule parameters can
            // differ from window and system opening ones.
            var isDoorType = openingType == WallOpeningType.Door;
            _openingConfig = openingConfig;
            _formWindow = mainWindow;

            _doc = doc;
            _defaultsFrameInfo = defaultsFrameInfo;

            // The tree labels and images are always taken for a wall frame, whatever ft is.
            treeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame, mt);

            openingConfig.CreateRuleParameters(doc, "", "    ", ct, mt);
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            _openingVmsManager = new OpeningVmsManager(_typesFilter, extendEndsEnabled, _eventAggregator, _formWindow);
            _openingVmsManager.CreateRuleParameters(openingConfig, doc, beamCache, ct, mt, isDoorType, false);


            // The tab starts with the generic opening framing name and the "OpeningFraming" tag.
            // The branches below only adjust it: a system opening keeps the name and tag and gains
            // an image, while a door or window replaces the tag, name and image. Any other opening
            // kind keeps the defaults and gets no image.
            var rpTab = new NameIRuleParameterProviderExtended(treeInfo.OpeningFraming.DisplayName,
                _openingVmsManager.GetTabs(), 
                            "OpeningFraming", 
                            Visibility.Visible);

            if(openingType == WallOpeningType.SystemOpening)
            {
                rpTab.ImageResourceName = treeInfo.OpeningFraming.ResourceImage;
            }
            else if(openingType == WallOpeningType.Door)
            {
                rpTab.TAG = "DoorFraming";
                rpTab.Name = treeInfo.DoorFraming.DisplayName;
                rpTab.ImageResourceName = treeInfo.DoorFraming.ResourceImage;
            }
            else if(openingType == WallOpeningType.Window)
            {
                rpTab.TAG = "WindowFraming";
                rpTab.Name = treeInfo.WindowFraming.DisplayName;
                rpTab.ImageResourceName = treeInfo.WindowFraming.ResourceImage;
            }

            treeTabs.Add(rpTab);
            // Runs after the tab is in treeTabs, so the configuration-type re-initialisation sees
            // it.
            ReInitByConfigurationTypeOp(ct);
        }

        /// <summary>
        /// A wall frame in the wood tool gets its own localized caption. Every other case reuses
        /// the generic additional-elements caption with " II" appended.
        /// </summary>
        private static string GetAdditionalHorizontalSecondTabDisplayName()
        {
            return GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsWoodTool()
                ? LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("tabHorizontalAdditionalElementsSecondTabWallTool", "")
                : LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("tabHorizontalAdditionalElements", "") + " II";
        }

        /// <summary>
        /// Collects every CommonTypeInfoBase property of the current configuration through
        /// reflection and marks each one as not found in the project. For entries that remember an
        /// OriginallyNotFoundInProject type, it restores that type's UID, family and name. It then
        /// re-validates, rebinds the view, updates the warning label and raises
        /// ConfigurationChanged. The restore must come before IsAllTypesValid so validation checks
        /// the original types rather than substitutes.
        /// </summary>
        private void RefreshTypesFilterInComboboxes(BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
          
            var props = ReflectionUtilsFramingMissingTypesReport<CommonTypeInfoBase>.FindPropertiesOfType<CommonTypeInfoBase>(_formWindow.CurrentConfiguration);
            
            props.ForEach(x =>
            {
                x.IsTypeFoundInCurrentProject = false;
            });

            props.Where(x => x.OriginallyNotFoundInProject != null).
                ForEachExt(x =>
                {
                    x.TypeUID = x.OriginallyNotFoundInProject.TypeUID;
                    x.TypeFamilyName = x.OriginallyNotFoundInProject.TypeFamilyName;
                    x.TypeName = x.OriginallyNotFoundInProject.TypeName;
                    x.IsTypeFoundInCurrentProject = false;
                });


            // Validity is checked against both the beam cache and the global details cache. A
            // single type missing from either makes the configuration invalid.
            _formWindow.CurrentConfiguration.IsValid = _formWindow.CurrentConfiguration.IsAllTypesValid(_doc, beamCache, globalDetails);
            _formWindow.BindConfigurationToView(_formWindow.CurrentConfiguration);
            _formWindow.ShowWariningLabelIfConfigHasInvalidTypes(_formWindow.CurrentConfiguration);

            if(_formWindow._ConfigController != null)
            {
                _formWindow._ConfigController.SetConfigurationControls();
            }

            // Invoked only when something is subscribed, so a window without listeners skips the
            // notification.
            if(_formWindow.ConfigurationChanged != null)
            {
                _formWindow.ConfigurationChanged(_formWindow.CurrentConfiguration);
            }
        }

        /// <summary>
        /// Builds the tab for two joined openings. Most rule parameters come from
        /// _joinedOpeningConfig, and the tab collects the joined trimmer, trimmer, bottom trimmer,
        /// custom bottom trimmer and top cripple view models.
        /// </summary>
        public DefaultFrameInfoWPF(OpeningOpeningJoinType joinType,
            DefaultFrameInfo defaultsFrameInfo,
            bool extendEndsEnabled,
            JoinedOpeningConfig joinedOpeningConfig,
            Document doc,
            BeamTypesCahce beamCache,
            MainWindow mainWindow,
            FrameHostType ft,
            ConfigurationType ct,
            StructuralMaterialType mt,
            TypesFilter typesFilter)
            : this(ft, typesFilter)
        {
            _formWindow = mainWindow;
            _doc = doc;
            _defaultsFrameInfo = defaultsFrameInfo;
            treeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame, mt);

            treeTabs = new ObservableCollectionEx< NameIRuleParameterProviderExtended>();
            // This local aggregator is shared only by _joinedOpeningVmsManager and
            // _joinedTrimmerVM. The custom bottom trimmer and top cripple below receive the
            // _eventAggregator field instead.
            IEventAggregator eventAggregator = new EventAggregator();
            _joinedOpeningVmsManager = new JoindeOpeningVmsManager(eventAggregator);
            _joinedOpeningConfig = joinedOpeningConfig;

            // The possibly extended filter goes to the joined trimmer and the trimmer rule
            // parameters. Both bottom trimmer view models and the top cripple get the typesFilter
            // as passed in.
            var typesFilterLocal = JoinedTrimmerVM.InjectAdditionalFilterIfNeeded(typesFilter, ct);
            _joinedTrimmerVM = new JoinedTrimmerVM(typesFilterLocal, eventAggregator, doc);
            _joinedTrimmerVM.CreateRuleParameters(_joinedOpeningConfig, doc, beamCache, ct);

            _joinedBottomTrimmerVm = new JoinedBottomTrimmerVM(typesFilter);
            _joinedBottomTrimmerVm.CreateRuleParameters(_joinedOpeningConfig, doc, beamCache, ct);

            // The final argument is true only for a window-to-window join.
            _joinedBottomTrimmerCustomVm =
                new JoinedBottomTrimmerCustomVm(
                    _joinedOpeningConfig.BottomTrimmer,
                    false,
                    Classes.Mark.StudType.BottomTrimmerStud,
                    true,
                    typesFilter,
                    doc,
                    _eventAggregator,
                    joinType == OpeningOpeningJoinType.WindowToWindow);

            _joinedBottomTrimmerCustomVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            // The view tag is the join type's enum name, so each join kind can pick its own view.
            _joinedBottomTrimmerCustomVm.SetViewTagName(_joinedOpeningConfig.JoinType.ToString());

            _joinedOpeningVmsManager.TopCripple = new CustomTopCrippleVm(_joinedOpeningConfig.CrippleSettings, typesFilter, doc, _eventAggregator);
            _joinedOpeningVmsManager.TopCripple.CreateRuleParameters(beamCache, ct, mt, _joinedOpeningConfig);

            _joinedOpeningVmsManager.CreateJoinedTrimmerRuleParameters(
                _joinedOpeningConfig.Trimmer, ct, mt, beamCache, doc, typesFilterLocal, extendEndsEnabled, _joinedOpeningConfig.JoinType);


            // Provider order in the tab follows the insertion order below: joined trimmer, trimmer
            // VMs, bottom trimmer, custom bottom trimmer, then top cripple.
            var rpTab = new NameIRuleParameterProviderExtended(treeInfo.OpeningFraming.DisplayName,
                               new ObservableCollectionEx<IRuleParameterExtendedProvider>() { _joinedTrimmerVM},
                            "OpeningFraming",
                                Visibility.Visible);

            rpTab.RuleParamProvider.AddRange(_joinedOpeningVmsManager.GeTrimmerVms());

            rpTab.RuleParamProvider.Add(_joinedBottomTrimmerVm);
            rpTab.RuleParamProvider.Add(_joinedBottomTrimmerCustomVm);
            rpTab.RuleParamProvider.Add(_joinedOpeningVmsManager.TopCripple);

            treeTabs.Add(rpTab);
       
            ReInitByConfigurationTypeOp(ct);
        }

        /// <summary>
        /// Does nothing if no types filter view model exists. Otherwise it records the visibility
        /// globally and looks for the "CommonSettings" tab, falling back to "WallFraming". The
        /// tab's collection-changed event is fired so the view re-reads its providers. Only the
        /// CommonSettings tab also pushes tool settings to the shared state.
        /// </summary>
        private void ShowHideTypesFilterTab(bool show)
        {
            if(_filterTypesVm != null)
            {
                _filterTypesVm.IsVisible = show;

                GLOBAL_SETTINGS.ActivateTypesFilter = show;

                var tabTypesSettings = treeTabs.FirstOrDefault(x => x.TAG == "CommonSettings");
                if(tabTypesSettings == null)
                {
                    tabTypesSettings = treeTabs.FirstOrDefault(x => x.TAG == "WallFraming");
                }

                if(tabTypesSettings != null  && tabTypesSettings.RuleParamProvider != null)
                {
                    tabTypesSettings.RuleParamProvider.TriggerCollectionChangedEvent();

                    if(tabTypesSettings.TAG == "CommonSettings")
                    {
                        // refresh values
                        typeToolSettingsVM.UpdateFromRuleParameters(_doc);
                        // The order matters here. Values are read from the rule parameters and
                        // persisted first, then copied into the default wall frame's tools
                        // settings and static fields. Only after that are the combobox types
                        // refreshed against the global caches.
                        typeToolSettingsVM.Base.Persist();

                        var toolSettings = ToolSettings.GetConfig(null);
                        var frameToolsSettings = _defaultsFrameInfo.DefaultWallFrame.ToolsSettings;

                        toolSettings.SetInstanceParameterFields(frameToolsSettings);
                        typeToolSettingsVM.Base.SetSettingsToStaticFields(_doc);

                        RefreshTypesFilterInComboboxes(GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalDetailsStatic);
                    }

                    // Moves the main window to its first list entry and to the tab holding
                    // TypeToolSettingsVM. FindIndex gives -1 when no such provider is in the tab.
                    _formWindow.listBox.SelectedIndex = 0;
                    _formWindow.tc.SelectedIndex = tabTypesSettings.RuleParamProvider.
                        ToList().FindIndex(x => x is TypeToolSettingsVM);
                }

            }

        }

        /// <summary>
        /// Reacts only to the "ruleFindTypesById" rule. The new value is compared with the global
        /// TEMPORARY_FIND_TYPES_BY_ID flag, not with the rule's previous value. For example, with
        /// the global flag true and the new value false, Cancel stays disabled; with both false,
        /// Cancel is enabled; with the new value true, Cancel is disabled. Any exception is
        /// swallowed.
        /// </summary>
        private void ToolSettingsFindTypeByIdChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            try
            {
                var ruleP = sender as RuleParameterExtended;

                if(ruleP != null && ruleP.Name == "ruleFindTypesById")
                {
                    var oldValue = GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID;
                    var newValue = ruleP.GetValueBoolean();
                    var blockOldValue = oldValue == true && newValue == false;

                    if(newValue == true)
                    {
                        _formWindow.buttonCancel.IsEnabled = !newValue;
                    }
                    else if(blockOldValue == true)
                    {
                        _formWindow.buttonCancel.IsEnabled = false;
                    }
                    else
                    {
                        _formWindow.buttonCancel.IsEnabled = true;
                    }
                }
            }
            catch  {
                
            }
        }

        /// <summary>
        /// Re-raises "insertNoggings_Rule" on each nogging manager, skipping
        /// VerticalFreeNoggingsManager when it is null. It then calls PropertyChangedMy on both
        /// bracing view models for their insert rule and their group-prefixed beam type rule. Each
        /// block swallows exceptions: a failure stops the rest of its own block but not the other
        /// block.
        /// </summary>
        private void RefreshData()
        {
            try
            {
                StandartNoggingsManager.RaisePropertyChanged("insertNoggings_Rule");
                VerticalNoggingsManager.RaisePropertyChanged("insertNoggings_Rule");
                if(VerticalFreeNoggingsManager != null)
                {
                    VerticalFreeNoggingsManager.RaisePropertyChanged("insertNoggings_Rule");
                }
                CutOpeningNoggingsManager.RaisePropertyChanged("insertNoggings_Rule");

            }
            catch {
                
            }

            try
            {
                // FirstOrDefault passes null to PropertyChangedMy when no rule of that name
                // exists.
                _bracingInfoVM.PropertyChangedMy(_bracingInfoVM.RuleParameters.FirstOrDefault(x => x.Name == "insertBracing_Rule"), null);

                _bracingInfoVM.PropertyChangedMy(_bracingInfoVM.RuleParameters.FirstOrDefault(x => x.Name == _bracingInfoVM._base.GroupName + "ruleBeamType"), null);

                _bracingCornerInfoVM.PropertyChangedMy(_bracingCornerInfoVM.RuleParameters.FirstOrDefault(x => x.Name == "insertBracing_Rule"), null);

                _bracingCornerInfoVM.PropertyChangedMy(_bracingCornerInfoVM.RuleParameters.FirstOrDefault(x => x.Name == _bracingCornerInfoVM._base.GroupName + "ruleBeamType"), null);
            }
            catch  {
                
            }
        }

        /// <summary>
        /// Gives the workshop constructor a null types filter to chain with.
        /// </summary>
        public static TypesFilter GetEmptyTypesFilter()
        {
            return null;
        }

        /// <summary>
        /// Builds a single "Drawing WorkShop" tab with one AssemblyViewConfig provider, an empty
        /// tag and the common-settings tree image. xx serves only to tell this overload apart.
        /// </summary>
        public DefaultFrameInfoWPF(bool xx, Document doc, FrameHostType ft)
            : this(ft, GetEmptyTypesFilter())
        {
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            string tabName = "Drawing WorkShop";
            var rulesPar = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            rulesPar.Add(new AssemblyViewConfig());

            var item = new NameIRuleParameterProviderExtended(tabName, rulesPar, "", Visibility.Visible);
            item.ImageResourceName = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Common_Settings.png";

            treeTabs.Add(item);
        }

        /// <summary>
        /// Each coordinate is rnd.Next(10) - 5, so it falls in -5..4. For example, 0 gives -5 and 9
        /// gives 4.
        /// </summary>
        private Point3D GetRandomPoint()
        {
            var rnd = new Random();
            var boundary = 10;
            return new Point3D(rnd.Next(boundary) - boundary / 2, rnd.Next(boundary) - boundary / 2, rnd.Next(boundary) - boundary / 2);
        }
    }
}
