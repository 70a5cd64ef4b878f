/*
 * Builds the framing defaults form from a DefaultFrameInfo. It creates rule parameters for studs,
 * offsets and common info, and connects the stud spacing handler. It then assembles treeTabs, the
 * list of navigation tabs: common settings, wall framing, openings, L, F, V and T joins, ridge,
 * noggings, vertical noggings, bracing and cut openings. Most tabs are backed by managers or view
 * models kept in fields, which the copy-values and spacing methods later walk. The common settings
 * handlers are fired again only after every manager exists, and the constructor ends by refreshing
 * data, applying the configuration type and setting up each tab's list view.
 */
using System;
using System.CodeDom;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using static LanmeNo.Revit.FramingExtensions4D.GLOBAL_STATE;
using LanmeNo.BimCore;
using static Ac.Mui.Localization;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using MessageBox = System.Windows.MessageBox;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using static LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.IRuleParameterExtendedProvider;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using System.Collections.ObjectModel;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Runs after the chained constructor, which receives the host type ft and the wall frame's
        /// filter. ct is the configuration type handed to most of the view models built below.
        /// </summary>
        public DefaultFrameInfoWPF(DefaultFrameInfo defaultsFrameInfo, Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, MainWindow mainWindow, FrameHostType ft, ConfigurationType ct, Action<ConfigurationType, StructuralMaterialType> refreshControls) : this(ft, defaultsFrameInfo.DefaultWallFrame.Filter)
        {
            // This flag is read once and passed to the F join, L, V and T join, standard and
            // vertical nogging and bracing view models. Cut opening noggings pass false instead.
            bool _enableFormulasForWoodElements = defaultsFrameInfo.DefaultWallFrame.ToolsSettings.EnableFormulasForWoodElements;

            #region Init
            _refreshControls = refreshControls;
            _formWindow = mainWindow;
            _doc = doc;
            _defaultsFrameInfo = defaultsFrameInfo; 
            // Stud, offset and common info rule parameters are built first, because the handler
            // hookup and the initial spacing sync below read the stud parameters.
            _defaultsFrameInfo.DefaultVerticalStudsInfo.CreateRuleParameters(doc, "", "", beamCache, _typesFilter, ct, _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs());
            _defaultsFrameInfo.DefaultWallOffsetsInfo.CreateRuleParameters(_defaultsFrameInfo.DefaultWallFrame.ToolsSettings, doc, "", "");
            _defaultsFrameInfo.DefaultWallCommonInfo.CreateRuleParameters(doc, "", "");
            #endregion


            var currentStructuralMaterialType = GetCurrentStructuralMaterialType();
            // treeInfo supplies each tab's display name and image, chosen for the current host
            // type and structural material.
            treeInfo = new TreeNodesInfoVM(FRAME_HOST_TYPE, currentStructuralMaterialType);


            #region VerticalStuds
            // With weak events on, VerticalStudPropertyChanged is wrapped by
            // EventHandlerUtils.MakeWeakSpecial. The wrapper is given a lambda that removes it
            // from RuleParameters.PropertyChanged, and any failure while attaching it is ignored.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                try
                {
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.
                        SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<System.ComponentModel.PropertyChangedEventHandler>(VerticalStudPropertyChanged, nh => _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.PropertyChanged -= nh)); //WEAK EVENT
                }
                catch
                {

                }
            }
            else
            {
                // Otherwise the handler is stored directly on the stud defaults object.
                _defaultsFrameInfo.DefaultVerticalStudsInfo.PropertyChangedHandler = VerticalStudPropertyChanged; //this handler need to trigger
            }
        
            try
            {                      
                // Applies the saved spacing type once at startup. It hides the FreeBoth ends
                // option, writes the type name into the rule's ValueString, and calls the handler
                // with null args so that SPACING visibility and the offsets match the type. If the
                // parameter is missing or its ValueObject is not a VerticalSpacingVM, the
                // exception is caught and this step is skipped.
                var studSpacing = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "ruleStudSpacingVM");

                var spacingVm = studSpacing.ValueObject as VerticalSpacingVM;
                spacingVm.FreeBothEndsVisible = false;
                studSpacing.ValueString = spacingVm.StudSpacingType.ToString();
                VerticalStudPropertyChanged(studSpacing, null);
            }
            catch
            {
                
            }
            #endregion
            #region Additional props
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // Every offset parameter is also added to the common info parameters, so the same
            // objects appear in both collections.
            foreach (RuleParameterExtended parameter in _defaultsFrameInfo.DefaultWallOffsetsInfo.RuleParameters)
            {
                _defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.Add(parameter);
            }
            #endregion

            #region Common Settings
            // Common settings are built from DefaultCommonFramingSettings with the ct filter type,
            // while their rule parameters use the config type stored in those settings.
            CommonSettingsVm =
                new CommonFramingSettingsVM(_defaultsFrameInfo.DefaultCommonFramingSettings, _typesFilter, ct);
            CommonSettingsVm.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            CommonSettingsVm.PropertyChangedHandler = PropertyChanged;
            #endregion
            #region Tool Settings
            // configFromDoc is passed to SetInstanceParameterFields together with the wall frame's
            // tool settings. Both tool settings view models are then built from this one object.
            var configFromDoc = ToolSettings.GetConfig(null);
            var configTemp = _defaultsFrameInfo.DefaultWallFrame.ToolsSettings;
            configFromDoc.SetInstanceParameterFields(configTemp);

            instanceToolSettingsVM = new InstanceToolSettingsVM(configFromDoc, ct);
            // Instance tool setting changes are routed to the offsets info, and type tool setting
            // changes go to ToolSettingsFindTypeByIdChanged.
            instanceToolSettingsVM.PropertyChangedHandler += _defaultsFrameInfo.DefaultWallOffsetsInfo.ToolSettingsPropertyChanged;
            instanceToolSettingsVM.CreateRuleParameters(doc, currentStructuralMaterialType);

            typeToolSettingsVM = new TypeToolSettingsVM(configFromDoc, doc, ShowHideTypesFilterTab);
            typeToolSettingsVM.PropertyChangedHandler += ToolSettingsFindTypeByIdChanged;
            typeToolSettingsVM.CreateRuleParameters(doc, currentStructuralMaterialType);

            _configurationsFilter = FrameConfigurationsFilterVm.Get();
            #endregion

            #region Filtering
            // The types filter group is visible when the document config activates it or when
            // OPEN_ALL_TREE is set. Its callback refreshes the type comboboxes from both beam
            // caches.
            _filterTypesVm = new FilterTypesVm(_typesFilter, () => RefreshTypesFilterInComboboxes(beamCache, globalDetails)){IsVisible = configFromDoc.ActivateTypesFilter || GLOBAL_SETTINGS.OPEN_ALL_TREE};
            _filterTypesVm.CreateCustomJoinRuleParameters(doc, beamCache);
            #endregion

            // The marks group holds a single MarksParameter rule, with a localized caption and an
            // English fallback.
            MarksVm marksVm = new MarksVm() { GroupName = Ac.Mui.Localization.GetString("globalCaptionElementsMarkDefinitions", "Elements Mark Definitions"), IsVisible = true };
            marksVm.RuleParameters = new ObservableCollection<RuleParameter> { new RuleParameter() { Name = "MarksParameter" } };

            #region Common Settings


            // The common settings tab lists its providers in this order: common settings, types
            // filter, instance tool settings, marks, type tool settings, then the configurations
            // filter.
            NameIRuleParameterProviderExtended commonSettingsTab = new NameIRuleParameterProviderExtended(
                treeInfo.CommonSettings.DisplayName,
                new ObservableCollectionEx<IRuleParameterExtendedProvider>
                {
                    CommonSettingsVm,
                    _filterTypesVm,
                    instanceToolSettingsVM,
                    marksVm,
                    typeToolSettingsVM,
                    _configurationsFilter
                },
                nameof(TreeNodesInfoVM.CommonSettings));
            commonSettingsTab.ImageResourceName = treeInfo.CommonSettings.ResourceImage;

            #endregion

            treeTabs.Add(commonSettingsTab);

            // The plate manager builds its own tabs. Its rule parameters are created before they
            // are placed in the wall framing tab below.
            _plateVmsManager = new PlateVmsManager(doc, _defaultsFrameInfo, _eventAggregator,
                _defaultsFrameInfo.DefaultWallFrame.ToolsSettings.EnableFormulasForWoodElements, null);
            _plateVmsManager.Create(beamCache, ct, currentStructuralMaterialType, _typesFilter);

            #region Stud
            // The wall framing tab shows studs first, then the plate manager's tabs, then wall
            // offsets.
            var wallFramingProviders = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _defaultsFrameInfo.DefaultVerticalStudsInfo,
            };
            wallFramingProviders.AddRange(_plateVmsManager.GetTabs());
            wallFramingProviders.Add(_defaultsFrameInfo.DefaultWallOffsetsInfo);
            NameIRuleParameterProviderExtended studTab = new NameIRuleParameterProviderExtended(
                treeInfo.WallFraming.DisplayName,
                wallFramingProviders, nameof(TreeNodesInfoVM.WallFraming));
            studTab.ImageResourceName = treeInfo.WallFraming.ResourceImage;
            treeTabs.Add(studTab);
            #endregion

            #region Window
            // Window and window-window configurations are used unless the host is a floor. Door
            // and door-window configurations are used only for wall frames. OPEN_ALL_TREE enables
            // all of them, and the generic opening entry is always enabled.
            bool useWindowConfiguration = GLOBAL_SETTINGS.OPEN_ALL_TREE || !IsFloor();
            bool useDoorConfiguration = GLOBAL_SETTINGS.OPEN_ALL_TREE || FRAME_HOST_TYPE == FrameHostType.WallFrame;

            bool useWindowWindowConfiguration = GLOBAL_SETTINGS.OPEN_ALL_TREE || !IsFloor();
            bool useDoorWindowConfiguration = GLOBAL_SETTINGS.OPEN_ALL_TREE || FRAME_HOST_TYPE == FrameHostType.WallFrame;
            NameIRuleParameterProviderExtended openingFramingTab = new NameIRuleParameterProviderExtended(
                treeInfo.OpeningFraming.DisplayName,
                new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                {
                        new CommWindowWidthTab(nameof(TreeNodesInfoVM.WindowFraming), useWindowConfiguration),
                        new CommWindowWidthTab(nameof(TreeNodesInfoVM.DoorFraming), useDoorConfiguration),
                        new CommWindowWidthTab(nameof(TreeNodesInfoVM.OpeningFraming), true),
                        new CommWindowWidthTab(nameof(TreeNodesInfoVM.WindowWindowJoin), useWindowWindowConfiguration),
                        new CommWindowWidthTab(nameof(TreeNodesInfoVM.DoorWindowJoin), useDoorWindowConfiguration),
                    }, nameof(TreeNodesInfoVM.OpeningFraming));
            openingFramingTab.ImageResourceName = treeInfo.OpeningFraming.ResourceImage;

            // When common opening configurations are enabled, that view model is inserted at index
            // 0 so it comes before the window, door and opening entries.
            if (CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations)
            {
                _commonOpeningConfigTab = new CommonOpeningConfigurationVM(
                    _formWindow.ConfigController as MultiConfigController,
                    defaultsFrameInfo as FrameConfigurationInfo);
                _commonOpeningConfigTab.Create();
                openingFramingTab.RuleParamProvider.Insert(0, _commonOpeningConfigTab);
            }

            treeTabs.Add(openingFramingTab);

            #endregion

            // Five F join view models are created, one per WallJoinType (F, FTS, FTI, FS, FE), and
            // all five go into FreeJoinsManager. FTI later appears in the T join tab, not the F
            // tab.
            FreeJoinsManager = new FJoinsVmManager();
            var fWall = new FJoinInfoWPF(WallJoinType.F, _typesFilter, _enableFormulasForWoodElements, _eventAggregator);
            fWall.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            var fWallToSideStud = new FJoinInfoWPF(WallJoinType.FTS, _typesFilter, _enableFormulasForWoodElements, _eventAggregator);
            fWallToSideStud.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            var fWallToInternalStud = new FJoinInfoWPF(WallJoinType.FTI, _typesFilter, _enableFormulasForWoodElements, _eventAggregator);
            fWallToInternalStud.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            var fWallSide = new FJoinInfoWPF(WallJoinType.FS, _typesFilter, _enableFormulasForWoodElements, _eventAggregator);
            fWallSide.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            var fWallExternal = new FJoinInfoWPF(WallJoinType.FE, _typesFilter, _enableFormulasForWoodElements, _eventAggregator);
            fWallExternal.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            FreeJoinsManager.Add(fWall);
            FreeJoinsManager.Add(fWallToSideStud);
            FreeJoinsManager.Add(fWallToInternalStud);
            FreeJoinsManager.Add(fWallSide);
            FreeJoinsManager.Add(fWallExternal);


            // FS and FE are hidden unless the host is a wall frame or OPEN_ALL_TREE is set.
            if (FRAME_HOST_TYPE != FrameHostType.WallFrame && !GLOBAL_SETTINGS.OPEN_ALL_TREE)
            {
                fWallSide.IsVisible = false;
                fWallExternal.IsVisible = false;
            }

            // Offsets rule parameters are created again, this time with four spaces as the last
            // argument. The parameters added to common info earlier came from the first call.
            _defaultsFrameInfo.DefaultWallOffsetsInfo.CreateRuleParameters(_defaultsFrameInfo.DefaultWallFrame.ToolsSettings, doc, "", "    ");

            #region "L" JOIN

            // The L, V and T join managers each take their own connection configurations from the
            // wall frame, and the tab contents come from GetTabs.
            LJoinsManager = new LJoinsVmManager(_defaultsFrameInfo,
                _defaultsFrameInfo.DefaultWallFrame.LConnectionConfigurations, _typesFilter, _enableFormulasForWoodElements, _eventAggregator,
                beamCache, doc);
            NameIRuleParameterProviderExtended lJoinTab = new NameIRuleParameterProviderExtended(
                treeInfo.LConnection.DisplayName,
                new ObservableCollectionEx<IRuleParameterExtendedProvider>(LJoinsManager.GetTabs()),
                nameof(TreeNodesInfoVM.LConnection));
            lJoinTab.ImageResourceName = treeInfo.LConnection.ResourceImage;
            treeTabs.Add(lJoinTab);

            #endregion
            #region "F" JOIN
            // The F tab lists FTS, F, FS and FE in that order, which differs from the order they
            // were added to FreeJoinsManager.
            NameIRuleParameterProviderExtended fJoinTab = new NameIRuleParameterProviderExtended(
                 treeInfo.FConnection.DisplayName,
                 new ObservableCollectionEx<IRuleParameterExtendedProvider>
                 {
                            fWallToSideStud,
                            fWall,
                            fWallSide,
                            fWallExternal
                 }, nameof(TreeNodesInfoVM.FConnection));
            fJoinTab.ImageResourceName = treeInfo.FConnection.ResourceImage;
            treeTabs.Add(fJoinTab);

            #endregion
            #region "V" JOIN
            VJoinsManager = new VJoinsVmManager(_defaultsFrameInfo,
                _defaultsFrameInfo.DefaultWallFrame.VConnectionConfigurations, _typesFilter, _enableFormulasForWoodElements, _eventAggregator,
                beamCache, doc);

            NameIRuleParameterProviderExtended vJoinTab = new NameIRuleParameterProviderExtended(
                treeInfo.VConnection.DisplayName,
                new ObservableCollectionEx<IRuleParameterExtendedProvider>(VJoinsManager.GetTabs()),
                nameof(TreeNodesInfoVM.VConnection));
            vJoinTab.ImageResourceName = treeInfo.VConnection.ResourceImage;
            treeTabs.Add(vJoinTab);

            #endregion
            #region "T" JOIN
            TJoinsManager = new TJoinsVmManager(_defaultsFrameInfo,
                _defaultsFrameInfo.DefaultWallFrame.TConnectionConfiguration, _typesFilter, _enableFormulasForWoodElements, _eventAggregator,
                beamCache, doc);

            // The T tab combines the T join manager's tabs with the FTI free join view model.
            NameIRuleParameterProviderExtended tJoinTab = new NameIRuleParameterProviderExtended(
                treeInfo.TConnection.DisplayName,
                new ObservableCollectionEx<IRuleParameterExtendedProvider>
                {
                            TJoinsManager.GetTabs(),
                            fWallToInternalStud,
                }, nameof(TreeNodesInfoVM.TConnection));
            tJoinTab.ImageResourceName = treeInfo.TConnection.ResourceImage;
            treeTabs.Add(tJoinTab);
            #endregion




            // The ridge manager is built from the ridge settings, and its tabs make up the ridge
            // tab.
            _ridgeVmsManager = new RidgeVmsManager(_doc, _defaultsFrameInfo.RidgeSettings, _eventAggregator);
            _ridgeVmsManager.Create(beamCache, ct, currentStructuralMaterialType, _typesFilter);
            var ridgeTab = new NameIRuleParameterProviderExtended(treeInfo.Ridge.DisplayName, _ridgeVmsManager.GetTabs(), nameof(Ridge));
            ridgeTab.ImageResourceName = treeInfo.Ridge.ResourceImage;
            treeTabs.Add(ridgeTab);
            

            #region Standart Noggings




            StandartNoggingsManager = new NoggingInfoVmsManager();
            // j numbers the noggings from 1 in configuration order; for example, three standard
            // noggings get 1, 2 and 3. It is reset before each later nogging group.
            int j = 1;
            foreach (var noggingSettings in _defaultsFrameInfo.NoggingsConfiguration.Noggings)
            {
                StandartNoggingsManager.Add(NoggingVmFactory.CreateStandard(noggingSettings, ct, TypeOfNogging.LongNogging, j++, _typesFilter, _enableFormulasForWoodElements, doc, 
                    _eventAggregator,KingSimpleAndCustomVm.GetNonExistingElementBelongs()));
            }
            StandartNoggingsManager.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType,
                currentStructuralMaterialType);
           
            VerticalNoggingsManager = new NoggingInfoVmsManager();
             j = 1;
            foreach (var noggingSettings in _defaultsFrameInfo.VerticalNoggingsConfiguration.Noggings)
            {
                VerticalNoggingsManager.Add(NoggingVmFactory.CreateStandard(noggingSettings, ct, TypeOfNogging.VerticalNogging, j++, _typesFilter, _enableFormulasForWoodElements, doc,
                    _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs()));
            }
            VerticalNoggingsManager.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType,
                currentStructuralMaterialType);            
            
            

            var noggingsTab = new NameIRuleParameterProviderExtended(
                treeInfo.Nogging.DisplayName,
                new ObservableCollectionEx<IRuleParameterExtendedProvider>(StandartNoggingsManager.ViewModels), nameof(TreeNodesInfoVM.Nogging));
            // SetTreeNode is given the finished noggings tab and the defaults, after the tab has
            // been built from the manager's view models.
            StandartNoggingsManager.SetTreeNode(noggingsTab, _defaultsFrameInfo);
            noggingsTab.ImageResourceName = treeInfo.Nogging.ResourceImage;
            treeTabs.Add(noggingsTab);



            // Only the first vertical free nogging configuration is used, always numbered 1. When
            // the list is empty, FirstOrDefault passes null to the factory. Its rule parameters
            // use ct rather than the common settings config type.
            VerticalFreeNoggingsManager = new NoggingInfoVmsManager();
            VerticalFreeNoggingsManager.Add(NoggingVmFactory.CreateStandard(
                _defaultsFrameInfo.VerticalFreeNoggingsConfiguration.Noggings.FirstOrDefault(),
                ct, TypeOfNogging.VerticalFreeNogging, 1, _typesFilter, _enableFormulasForWoodElements, doc, _eventAggregator , KingSimpleAndCustomVm.GetNonExistingElementBelongs()));
            VerticalFreeNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct,
                currentStructuralMaterialType);
            // The vertical nogging tab shows the vertical noggings first, followed by the vertical
            // free nogging.
            var vNoggings = new ObservableCollectionEx<IRuleParameterExtendedProvider>(VerticalNoggingsManager.ViewModels);
            vNoggings.AddRange(VerticalFreeNoggingsManager.ViewModels);
            var vNoggingsTab = new NameIRuleParameterProviderExtended(
                treeInfo.VerticalNogging.DisplayName,
                vNoggings, nameof(TreeNodesInfoVM.VerticalNogging));
            VerticalNoggingsManager.SetTreeNode(vNoggingsTab, _defaultsFrameInfo);
            vNoggingsTab.ImageResourceName = treeInfo.VerticalNogging.ResourceImage;
            treeTabs.Add(vNoggingsTab);

            #endregion

            #region Bracing
            // Default bracing and corner bracing share BracingInfoVM, each with its own settings.
            // The group settings view model is opened in ModifyTypeConfiguration mode.
            _bracingInfoVM = new BracingInfoVM(defaultsFrameInfo.DefaultBracingInfo, _typesFilter, ct,_enableFormulasForWoodElements);
            _bracingInfoVM.CreateRuleParameters(doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            _bracingCornerInfoVM = new BracingInfoVM(defaultsFrameInfo.DefaultCornerBracingInfo, _typesFilter, ct, _enableFormulasForWoodElements);
            _bracingCornerInfoVM.CreateRuleParameters(doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            _bracingGroupInfoVM = new BraceGroupSettingsVM(
                _defaultsFrameInfo.DefaultBracingGroupSettings
                , FormShowReason.ModifyTypeConfiguration, _typesFilter, ct, _enableFormulasForWoodElements);

            _bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

         
            var bracesTab = new NameIRuleParameterProviderExtended(
                treeInfo.Brace.DisplayName,
                new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                {
                    _bracingInfoVM,
                    _bracingCornerInfoVM,
                    _bracingGroupInfoVM
                }, "Brace");
            bracesTab.ImageResourceName = treeInfo.Brace.ResourceImage;
            treeTabs.Add(bracesTab);

            #endregion

            #region Cut Openings

            // Cut opening noggings pass false as the formulas flag, unlike the other nogging
            // groups.
            CutOpeningNoggingsManager = new NoggingInfoVmsManager();
            j = 1;
            foreach (var noggingSettings in _defaultsFrameInfo.CutOpeningsConfiguration.Noggings)
            {

                CutOpeningNoggingsManager.Add(NoggingVmFactory.CreateStandard(noggingSettings, ct, TypeOfNogging.CutOpeningsNogging, j++, _typesFilter, false, doc, _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs()));
            }
            CutOpeningNoggingsManager.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType,
                currentStructuralMaterialType);


            var cutOpeningsTab = new NameIRuleParameterProviderExtended(
                treeInfo.CutOpenings.DisplayName,
                new ObservableCollectionEx<IRuleParameterExtendedProvider>(CutOpeningNoggingsManager.ViewModels), nameof(TreeNodesInfoVM.CutOpenings));
            cutOpeningsTab.ImageResourceName = treeInfo.CutOpenings.ResourceImage;
            treeTabs.Add(cutOpeningsTab);

            #endregion
            #region Additional props

            // The two UseForAll handlers are fired with an empty property name after every manager
            // above exists, so handling that reaches the managers finds them already built.
            CommonSettingsVm.PropertyChangedMy(commonSettingsVM.RuleParameters.FindParameter("UseForAllFramingElementsPlate"),
                new System.ComponentModel.PropertyChangedEventArgs(string.Empty));
            CommonSettingsVm.PropertyChangedMy(commonSettingsVM.RuleParameters.FindParameter("UseForAllFramingElementsStud"),
                new System.ComponentModel.PropertyChangedEventArgs(string.Empty));

            #endregion
            // Data refresh, configuration type reinit and the beam type end-segment retrigger run
            // only after all tabs are in treeTabs.
            RefreshData();
            ReInitByConfigurationType(CommonSettingsVm.Base.ConfigType);
            ReTriggerBeamTypesEndSegment();

            // Symbolic preview is turned off for every tab's provider, and then each tab sets up
            // its vertical list view items.
            treeTabs.ForEachExt(tab => {
                tab.RuleParamProvider.IsSymbolicPreviewVisible = false;
            });
            treeTabs.ForEachExt(tab => {
                tab.SetVerticalListViewItems();
            });
        }
    }
}
