/*
 * Builds the framing window for modifying a whole frame. The constructor fills _defaultsFrameInfo
 * from the frame and creates rule parameters and view models for studs, offsets, tool settings,
 * type filter, plates, ridges, noggings, bracing and both frame ends. It then groups them into
 * tree tabs in the order of the Add calls: wall framing, ridge, nogging, vertical nogging, cut
 * openings, brace, frame-end connections. The standard and vertical nogging managers are built by
 * two helper methods, which are also kept as refresh delegates capturing the same document, cache,
 * configuration type, flag and material. Once every tab exists, the beam-type rule parameters are
 * re-fired.
 */
#region Libraries

using System.ComponentModel;
using System.Linq;
using System.Windows;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Mark = LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using LanmeNo.Revit.FramingExtensions4D.Classes;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Chains to the (ft, filter) constructor. The mode stored here selects what
        /// UpdateModelSettings writes back later. extendEndsEnabled is read from
        /// EnableFormulasForWoodElements and passed on to the nogging and bracing view models.
        /// </summary>
        public DefaultFrameInfoWPF(TotalFrame frame, Document doc, int mode, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, MainWindow mainWindow,
        FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            var extendEndsEnabled = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            this._formWindow = mainWindow;
            this._mode = mode;
            this._frame = frame;
            SetDefaultFrameInfo(_frame);
            _doc = doc;
            // The frame's stud values are copied into the defaults before their rule parameters
            // are created below, so those parameters start from the frame.
            _frame.CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(_defaultsFrameInfo);
            var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            var ct = _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType;
            try
            {
                // DGR1 is copied from the frame on its own; if this throws, the defaults keep
                // their previous value.
                _defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1 = _frame.CommonWallFrameInfo.DGR1;
            }
            catch
            {
            }

            _defaultsFrameInfo.DefaultVerticalStudsInfo.CreateRuleParameters(doc, "", "", beamCache, _typesFilter, ct, _eventAggregator, GetFrameElementsExtensions.GetBeamExistInFramePredicate(frame, Mark.StudType.VerticalStud), true);
            _defaultsFrameInfo.DefaultWallOffsetsInfo.CreateRuleParameters(frame.CommonWallFrameInfo.ToolsSettings, doc, "", "");
            _defaultsFrameInfo.DefaultWallCommonInfo.CreateRuleParameters(doc, "", "");

            // The handler is attached before the spacing parameter is primed below, and that
            // priming calls the same handler by hand with a null argument.
            _defaultsFrameInfo.DefaultVerticalStudsInfo.PropertyChangedHandler = VerticalStudPropertyChanged;


            
            try
            {
                // First throws when no parameter is named "ruleStudSpacingVM"; that, or a value
                // that is not a VerticalSpacingVM, ends this block through the empty catch.
                // Otherwise the FreeBoth flag is set from the frame's spacing type. The
                // parameter's text is then reset from the view model's type, and the stud handler
                // runs once as if that parameter had changed.
                var studSpacing = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "ruleStudSpacingVM");
                var spacingVm = studSpacing.ValueObject as VerticalSpacingVM;
                spacingVm.FreeBothEndsVisible = frame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth;
                studSpacing.ValueString = spacingVm.StudSpacingType.ToString();

                VerticalStudPropertyChanged(studSpacing, null);
            }
            catch
            {
            }

            treeTabs = new();
            // Every offset rule parameter is appended to the common info, so the common info tab
            // also shows the offsets; the offsets info gets no tab of its own.
            foreach (var ruleParameter in _defaultsFrameInfo.DefaultWallOffsetsInfo.RuleParameters)
            {
                _defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.Add(ruleParameter);
            }

            // Both tool-settings view models wrap the frame's own ToolsSettings. The type one also
            // receives ShowHideTypesFilterTab as a callback and gets true where the instance one
            // gets false.
            instanceToolSettingsVM = new InstanceToolSettingsVM(frame.CommonWallFrameInfo.ToolsSettings, ct);
            instanceToolSettingsVM.CreateRuleParameters(doc, mt, false);

            typeToolSettingsVM = new TypeToolSettingsVM(frame.CommonWallFrameInfo.ToolsSettings, doc,
                ShowHideTypesFilterTab);
            typeToolSettingsVM.CreateRuleParameters(doc, mt, true);


            // The types-filter tab's visibility follows ActivateTypesFilter.
            this._filterTypesVm = new FilterTypesVm(_typesFilter, null)
            {
                IsVisible = frame.CommonWallFrameInfo.ToolsSettings.ActivateTypesFilter
            };

            _filterTypesVm.CreateCustomJoinRuleParameters(doc, beamCache, true);

            _plateVmsManager = new PlateVmsManager(doc, _defaultsFrameInfo, _eventAggregator,
                frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, frame);
            _plateVmsManager.Create(beamCache, ct, mt, _typesFilter);

            // The wall-framing tab lists, in this order: common info, vertical studs, the plate
            // tabs, the types filter and the instance tool settings.
            var t1Items = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _defaultsFrameInfo.DefaultWallCommonInfo,
                _defaultsFrameInfo.DefaultVerticalStudsInfo
            };

            t1Items.AddRange(_plateVmsManager.GetTabs());
            t1Items.Add(_filterTypesVm);
            t1Items.Add(instanceToolSettingsVM);

            NameIRuleParameterProviderExtended t1TreeNode =
                new NameIRuleParameterProviderExtended(treeInfo.WallFraming.DisplayName, t1Items,
                    "WallFraming", Visibility.Collapsed);

            t1TreeNode.ImageResourceName = treeInfo.WallFraming.ResourceImage;

            treeTabs.Add(t1TreeNode);

            // The frame's nogging, additional, bracing and brace-group managers are initialised
            // here, before any view model below reads their settings.
            NoggingsManagerUtils.InitAllNoggingsManagers(null, _frame, _defaultsFrameInfo, doc, false);

            _frame.InitAdditionalManagerIfEmpty();

            _frame.InitBracingManagerIfEmpty(_defaultsFrameInfo);
            _frame.InitBracingGroupManagerIfEmpty(_defaultsFrameInfo);

            //Ridges
            _ridgeVmsManager = new RidgeVmsManager(_doc, _defaultsFrameInfo.RidgeSettings, _eventAggregator, _frame);
            _ridgeVmsManager.Create(beamCache, ct, mt, _typesFilter);

            NameIRuleParameterProviderExtended commonTreeNode =
                new NameIRuleParameterProviderExtended(treeInfo.Ridge.DisplayName, _ridgeVmsManager.GetTabs(),
                    "Ridge", Visibility.Collapsed);
            commonTreeNode.ImageResourceName = treeInfo.Ridge.ResourceImage;
            treeTabs.Add(commonTreeNode);

            // Builds the standard nogging view models now and keeps a delegate that rebuilds them
            // with the same captured arguments. The manager must exist before the nogging tab
            // takes its ViewModels.
            CreateInitStandardNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
            RefreshStandardNoggingManagers = () =>
            { CreateInitStandardNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt); };

            CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
            RefreshVerticalNoggingManagers = () =>
            { CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt); };

            CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
            RefreshVerticalNoggingManagers = () =>
            { CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt); };



            // Vertical free noggings come from a single settings object, numbered 1, and share the
            // vertical nogging tab.
            VerticalFreeNoggingsManager = new NoggingInfoVmsManager();
            VerticalFreeNoggingsManager.Add(NoggingVmFactory.CreateStandard(
                _frame.VerticalFreeNoggingManager.Settings, ct,
                TypeOfNogging.VerticalFreeNogging, 1,
                _typesFilter, extendEndsEnabled, doc, _eventAggregator, GetFrameElementsExtensions.GetBeamExistInFramePredicate(_frame, Mark.StudType.VerticalFreeNoggingStud)));
            VerticalFreeNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);


            NameIRuleParameterProviderExtended standardNoggingsProviderTreeNode =
                new NameIRuleParameterProviderExtended(treeInfo.Nogging.DisplayName,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(StandartNoggingsManager.ViewModels),
                    "Nogging", Visibility.Collapsed);

            this.StandartNoggingsManager.SetTreeNode(standardNoggingsProviderTreeNode, _frame);
            standardNoggingsProviderTreeNode.ImageResourceName = treeInfo.Nogging.ResourceImage;

            treeTabs.Add(standardNoggingsProviderTreeNode);


            // The vertical nogging tab holds the vertical nogging view models followed by the
            // vertical free ones.
            var verticalNoggingsAndLoadNogginDeflectorTabs =
                new ObservableCollectionEx<IRuleParameterExtendedProvider>(VerticalNoggingsManager.ViewModels);

            verticalNoggingsAndLoadNogginDeflectorTabs.AddRange(VerticalFreeNoggingsManager.ViewModels);


            NameIRuleParameterProviderExtended verticalNoggingTreeNode =
                new NameIRuleParameterProviderExtended(treeInfo.VerticalNogging.DisplayName,
                    verticalNoggingsAndLoadNogginDeflectorTabs,
                    "VerticalNogging", Visibility.Collapsed);

            verticalNoggingTreeNode.ImageResourceName = treeInfo.VerticalNogging.ResourceImage;
            this.VerticalNoggingsManager.SetTreeNode(verticalNoggingTreeNode, _frame);


            treeTabs.Add(verticalNoggingTreeNode);

            CutOpeningNoggingsManager = new NoggingInfoVmsManager();
            // Numbering starts at 1 and rises by one per cut-opening manager. These view models
            // get false for the flag the other noggings take from extendEndsEnabled.
            int i = 1;
            foreach (var noggingManager in _frame.CutOpeningNoggingManagers.Managers)
            {
                CutOpeningNoggingsManager.Add(NoggingVmFactory.CreateStandard(
                    noggingManager.Settings, ct,
                    TypeOfNogging.CutOpeningsNogging, i++,
                    _typesFilter, false, doc, _eventAggregator, GetFrameElementsExtensions.GetBeamExistInFramePredicate(noggingManager)));
            }

            CutOpeningNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);

            var cutOpeningNoggingsProviderTreeNode =
                new NameIRuleParameterProviderExtended(treeInfo.CutOpenings.DisplayName,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(CutOpeningNoggingsManager.ViewModels),
                    "CutOpenings", Visibility.Collapsed);

            cutOpeningNoggingsProviderTreeNode.ImageResourceName = treeInfo.CutOpenings.ResourceImage;
            treeTabs.Add(cutOpeningNoggingsProviderTreeNode);

            // The standard and corner bracing use the same view-model class over different
            // settings of the frame's bracing manager. The group settings view model is created
            // with ModifyTypeConfiguration as its show reason.
            _bracingInfoVM = new BracingInfoVM(_frame.BracingManager.BracingSettings, _typesFilter, ct, extendEndsEnabled);
            _bracingInfoVM.CreateRuleParameters(doc, beamCache, ct);

            _bracingCornerInfoVM = new BracingInfoVM(_frame.BracingManager.CornerBracingSettings, _typesFilter, ct, extendEndsEnabled);
            _bracingCornerInfoVM.CreateRuleParameters(doc, beamCache, ct);


            _bracingGroupInfoVM = new BraceGroupSettingsVM(_frame.BracingGroupManager.Settings,
            FormShowReason.ModifyTypeConfiguration, _typesFilter, ct, extendEndsEnabled);
            _bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, ct);

            var braceCaption = treeInfo.Brace.DisplayName;
            var braceProviders = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _bracingInfoVM,
                _bracingCornerInfoVM,
                _bracingGroupInfoVM
            };
            NameIRuleParameterProviderExtended BracingInfoTreeNode =
                new NameIRuleParameterProviderExtended(braceCaption, braceProviders, "Brace", Visibility.Collapsed);

            BracingInfoTreeNode.ImageResourceName = treeInfo.Brace.ResourceImage;
            treeTabs.Add(BracingInfoTreeNode);



            // One manager handles both end segments of the frame, and its tabs form the frame-end
            // connection node.
            _bothFrameEndsModifyVm = new BothEndModifyVmManager(frame.GetLeftEndFrameSegment(), frame.GetRightEndFrameSegment(), frame, doc, beamCache, _eventAggregator);

            var joinTreeInfoTreeNode =
                new NameIRuleParameterProviderExtended(treeInfo.FConnection.DisplayName,
                    _bothFrameEndsModifyVm.GetTabs(), "FConnection", Visibility.Collapsed);

            joinTreeInfoTreeNode.ImageResourceName = treeInfo.FConnection.ResourceImage;

            treeTabs.Add(joinTreeInfoTreeNode);


            // Data refresh, beam-type re-fire, configuration-type setup and the end manager's
            // re-fire run in this order, after every tab exists.
            RefreshData();
            ReTriggerBeamTypes(_defaultsFrameInfo);
            ReInitByConfigurationType(frame.GetConfigurationType());
            _bothFrameEndsModifyVm.RetriggerBeamTypes();
        }
        /// <summary>
        /// Replaces _defaultsFrameInfo with what the frame returns; everything built afterwards
        /// reads that object.
        /// </summary>
        public void SetDefaultFrameInfo(TotalFrame frame)
        {
            this._defaultsFrameInfo = frame.GetDefaultFrameInfo();
        }
        /// <summary>
        /// Replaces VerticalNoggingsManager with a new manager holding one view model per vertical
        /// nogging manager of the frame, numbered from 1. Rule parameters are created only after
        /// all view models are added.
        /// </summary>
        void CreateInitVerticalNoggingManagersModifyFrameCommand(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, bool extendEndsEnabled, StructuralMaterialType mt)
        {
            VerticalNoggingsManager = new NoggingInfoVmsManager();
            var i = 1;
            foreach (var noggingManager in _frame.VerticalNoggingManagers.Managers)
            {
                VerticalNoggingsManager.Add(NoggingVmFactory.CreateStandard(
                    noggingManager.Settings, ct,
                    TypeOfNogging.VerticalNogging, i++,
                    _typesFilter, extendEndsEnabled, doc, _eventAggregator, GetFrameElementsExtensions.GetBeamExistInFramePredicate(noggingManager)));
            }

            VerticalNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);
        }

        /// <summary>
        /// Same pattern as the vertical helper, for the frame's standard nogging managers, typed as
        /// LongNogging.
        /// </summary>
        void CreateInitStandardNoggingManagersModifyFrameCommand(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, bool extendEndsEnabled, StructuralMaterialType mt)
        {
            StandartNoggingsManager = new NoggingInfoVmsManager();
            var i = 1;
            foreach (var noggingManager in _frame.NoggingManagers.Managers)
            {
                StandartNoggingsManager.Add(NoggingVmFactory.CreateStandard(
                    noggingManager.Settings, ct,
                    TypeOfNogging.LongNogging, i++,
                    _typesFilter, extendEndsEnabled, doc, _eventAggregator, GetFrameElementsExtensions.GetBeamExistInFramePredicate(noggingManager)));
            }

            StandartNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);
        }

        /// <summary>
        /// Re-fires the beam-type parameter of the offsets, common info and the three bracing view
        /// models, each found by its group name plus "ruleBeamType". It then re-fires the brace
        /// group's "HorizontalTypeVmruleBeamType". Each lookup has its own try, so a missing view
        /// model or parameter skips only that one.
        /// </summary>
        void ReTriggerBeamTypes(DefaultFrameInfo defaultsFrameInfo2)
        {
            try
            {
                RetriggerRuleParameter(defaultsFrameInfo2.DefaultWallOffsetsInfo.RuleParameters.FirstOrDefault(x =>
                    x.Name == defaultsFrameInfo2.DefaultWallOffsetsInfo.GroupName + "ruleBeamType"));
            }
            catch
            {
            }

            try
            {
                RetriggerRuleParameter(defaultsFrameInfo2.DefaultWallCommonInfo.RuleParameters.FirstOrDefault(x =>
                    x.Name == defaultsFrameInfo2.DefaultWallCommonInfo.GroupName + "ruleBeamType"));
            }
            catch
            {
            }

            try
            {
                RetriggerRuleParameter(_bracingInfoVM.RuleParameters.FirstOrDefault(x =>
                    x.Name == _bracingInfoVM.GroupName + "ruleBeamType"));
            }
            catch
            {
            }

            try
            {
                RetriggerRuleParameter(_bracingCornerInfoVM.RuleParameters.FirstOrDefault(x =>
                    x.Name == _bracingCornerInfoVM.GroupName + "ruleBeamType"));
            }
            catch
            {
            }

            try
            {
                RetriggerRuleParameter(_bracingGroupInfoVM.RuleParameters.FirstOrDefault(x =>
                    x.Name == _bracingGroupInfoVM.GroupName + "ruleBeamType"));
            }
            catch
            {
            }

            try
            {
                RetriggerRuleParameter(_bracingGroupInfoVM.RuleParameters.FirstOrDefault(x =>
                    x.Name == "HorizontalTypeVmruleBeamType"));
            }
            catch
            {
            }



        }

    }
}
