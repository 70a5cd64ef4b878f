/*
 * Builds the framing window for one frame end, and writes what the user edited back into the
 * configuration objects and the frame. The end-segment constructor picks a join view-model manager
 * from the segment's join type. It adds one tree tab for that manager and then re-fires the
 * beam-type rule parameters. UpdateModelSettings reads the edited rule parameters back into
 * managers, view models and defaults, and the integer _mode stored by the constructors decides
 * which ones. PersistConfig runs that write-back and then hands the configuration to the cached
 * repository. Nearly every step sits in its own try with an empty catch, so a failing step is
 * skipped and later steps still run.
 */
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Ac.Gui;
using Ac.Mui;
using LanmeNo.CommonControls.Services;
using LanmeNo.Repository;
using LanmeNo.Revit.Extentions.Exceptions;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Wpf.Extensions.Enums;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Microsoft.Xaml.Behaviors;
using System;
using System.Linq;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Forms {

    public partial class DefaultFrameInfoWPF {

        /// <summary>
        /// Chains to the (ft, filter) constructor first, then keeps the segment, frame, document
        /// and mode that UpdateModelSettings reads later; with _mode 4 that method writes back into
        /// _endSegment. Exactly one of the V, L or F branches runs, tested in that order, so a join
        /// type passing more than one test is handled by the first. A join type passing none leaves
        /// treeTabs empty and creates no join manager.
        /// </summary>
        public DefaultFrameInfoWPF(EndFrameSegment endSegment, TotalFrame frame, Autodesk.Revit.DB.Document doc, int mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft) : this(ft, frame.CommonWallFrameInfo.Filter) {
            _formWindow = mainWindow;
            _endSegment = endSegment;
            _mode = mode;
            _frame = frame;

            // _defaultsFrameInfo is the object the one-argument PersistConfig persists and the one
            // UpdateModelSettings reads in modes 0 and 1.
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;

            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            // The formula flag from the frame's tool settings goes to whichever join view model is
            // built below.
            var includeFormulasFalg = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            if (WallJoinTypeUtils.IsVJoin(endSegment.JoinType)) {
                VJoinsManager = new VJoinsVmManager();

                var vjinfovm = new VJoinInfoVm(endSegment.ConnectionConfig, endSegment.JoinType, _typesFilter, includeFormulasFalg, _eventAggregator);
                // The V view model receives frame.DefaultFrameInfo here, while the L and F
                // branches pass the frame itself.
                vjinfovm.CreateRuleParameters(endSegment, doc, frame.DefaultFrameInfo, beamCache, frame.GetConfigurationType());
                VJoinsManager.Add(vjinfovm);
                // The V tab lists every view model of InstanceModifyWallEnd, whereas the L tab
                // below lists InstanceModifyWallEnd itself as its only provider.
                var np = new NameIRuleParameterProviderExtended(Localization.GetString("globalCaptionVConnectionTree"), new ObservableCollectionEx<IRuleParameterExtendedProvider>(VJoinsManager.InstanceModifyWallEnd.ViewModels), "", Visibility.Collapsed) { ImageResourceName = $"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/V_Connections.png" };
                treeTabs.Add(np);
            } else if (WallJoinTypeUtils.IsLJoin(endSegment.JoinType)) {
                LJoinsManager = new LJoinsVmManager();
                var vjinfovm = new LJoinInfoVm(endSegment.ConnectionConfig, endSegment.JoinType, _typesFilter, includeFormulasFalg, _eventAggregator);
                vjinfovm.CreateRuleParameters(endSegment, doc, frame, beamCache, frame.GetConfigurationType());
                LJoinsManager.Add(vjinfovm);
                treeTabs.Add(
                new NameIRuleParameterProviderExtended("L Connection", new ObservableCollectionEx<IRuleParameterExtendedProvider> {LJoinsManager.InstanceModifyWallEnd }, "", Visibility.Collapsed) { ImageResourceName = $"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/L_Connections.png" });
            } else if (WallJoinTypeUtils.IsFJoin(endSegment.JoinType)) {

                FreeJoinsManager = new FJoinsVmManager();

                // The F view model is built without the segment's ConnectionConfig, unlike the V
                // and L ones.
                var vjinfovm = new FJoinInfoWPF(endSegment.JoinType, _typesFilter, includeFormulasFalg, _eventAggregator);
                vjinfovm.CreateRuleParameters(endSegment, doc, frame, beamCache, frame.GetConfigurationType());
                FreeJoinsManager.Add(vjinfovm);

                // All three F sub-cases show FreeJoinsManager.ViewModels; only caption, key and
                // icon differ. A T butt gets the tree's TConnection caption and image with key
                // "TConnection", a butt L gets the L icon, and any other F join gets the free-end
                // caption.
                if (WallJoinTypeUtils.IsTButt(endSegment.JoinType)) {
                    var tJoinSettingsNP = new NameIRuleParameterProviderExtended(treeInfo.TConnection.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(FreeJoinsManager.ViewModels), "TConnection", Visibility.Collapsed);
                    tJoinSettingsNP.ImageResourceName = treeInfo.TConnection.ResourceImage;

                    treeTabs.Add(tJoinSettingsNP);
                } else if (WallJoinTypeUtils.IsButtLJoin(endSegment.JoinType)) {
                    var lJoinSettingsNP = new NameIRuleParameterProviderExtended("L Connection", new ObservableCollectionEx<IRuleParameterExtendedProvider>(FreeJoinsManager.ViewModels), "", Visibility.Collapsed);
                    lJoinSettingsNP.ImageResourceName = $"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/L_Connections.png";

                    treeTabs.Add(lJoinSettingsNP);
                } else {
                    var freeJoinSettingsNP = new NameIRuleParameterProviderExtended(Localization.GetString("globalCaptionFreeEndConnection"), new ObservableCollectionEx<IRuleParameterExtendedProvider>(FreeJoinsManager.ViewModels), "", Visibility.Collapsed);
                    freeJoinSettingsNP.ImageResourceName = $"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/Free_End_Connection.png";

                    treeTabs.Add(freeJoinSettingsNP);
                }
            }

            // Both calls run only after the tab exists: the beam-type parameters are re-fired
            // first, then the frame's configuration type is applied.
            ReTriggerBeamTypesEndSegment();
            ReInitByConfigurationType(frame.GetConfigurationType());
        }



        /// <summary>
        /// FreeJoinsManager is created only in the F branch of the end-segment constructor, hence
        /// the null-conditional call. tJoinInfo is re-fired only when set, and any exception is
        /// swallowed.
        /// </summary>
        private void ReTriggerBeamTypesEndSegment() {
            try {
                FreeJoinsManager?.RetrigerBeamType();
                if (tJoinInfo != null) {
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(tJoinInfo.RuleParameters, tJoinInfo.GroupName);
                }
            } catch {
            }
        }

        /// <summary>
        /// Re-fires up to three beam-type parameters: the one named groupName plus "ruleBeamType"
        /// (a groupName "G" looks for "GruleBeamType"), then two fixed names. Each lookup has its
        /// own try, so a failure on one still lets the next run; a missing name yields null, which
        /// RetriggerRuleParameter ignores.
        /// </summary>
        public static void ReTriggerFrameJoinBeamTypes(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName) {
            try {
                try {
                    RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == groupName + "ruleBeamType"));
                } catch {
                }
                try {
                    RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleBeamType"));
                } catch {
                }

                try {
                    RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == "LNonRotatableTyperuleBeamType"));
                } catch {
                }
            } catch {
            }
        }

        /// <summary>
        /// Assigns ValueString to itself so that whatever its setter does on assignment runs again
        /// with the current value. A null parameter is skipped and exceptions are swallowed.
        /// </summary>
        public static void RetriggerRuleParameter(RuleParameterExtended rp) {
            try {
                if (rp != null) {
                    rp.ValueString = rp.ValueString;
                }
            } catch {
            }
        }

        /// <summary>
        /// Without a frame nothing is written back.
        /// </summary>
        internal void UpdateModel(Autodesk.Revit.DB.Document doc) {
            if (_frame != null) {
                UpdateModelSettings(doc);
            }
        }

        /// <summary>
        /// Persists _defaultsFrameInfo. If it is not a FrameConfigurationInfo the cast yields null,
        /// and with the default GUID the other overload then writes nothing.
        /// </summary>
        internal void PersistConfig(Autodesk.Revit.DB.Document doc, string configurationFileName = "", bool isPredefinedConfig = true, string GUID = "X") {
            PersistConfig(doc, _defaultsFrameInfo as FrameConfigurationInfo, configurationFileName, isPredefinedConfig, GUID);
        }

        /// <summary>
        /// Writes the edited values back first, but only when a configuration was given. "X" marks
        /// "no GUID". Any other value replaces the configuration with the result of
        /// ObjectCopier.CloneXML and stamps that result with the GUID. With "X", the passed object
        /// itself is stored with its GUID untouched. The predefined flag is only changed when a
        /// file name is supplied, and all exceptions, including the repository's, are swallowed.
        /// </summary>
        internal void PersistConfig(Autodesk.Revit.DB.Document doc, FrameConfigurationInfo frameConfigurationInfo, string configurationFileName = "", bool isPredefinedConfig = true, string GUID = "X") {
            try {
                if (frameConfigurationInfo != null) {
                    UpdateModelSettings(doc);
                }

                if (GUID != "X") {
                    frameConfigurationInfo = ObjectCopier.CloneXML(frameConfigurationInfo);
                }

                if (frameConfigurationInfo != null) {
                    if (!string.IsNullOrWhiteSpace(configurationFileName)) {
                        frameConfigurationInfo.IsPedefinedConfig = isPredefinedConfig;
                    }

                    if (GUID != "X") {
                        frameConfigurationInfo.GUID = GUID;
                    }

                    // GetCachedConfigurationsRepository is called with true, and an empty default
                    // file name is passed through unchanged.
                    WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Persist(frameConfigurationInfo, doc, configurationFileName);
                }
            } catch {
            }
        }

        /// <summary>
        /// Each mode-guarded block has its own try, so a throw inside a block skips only the rest
        /// of that block. The blocks run in a fixed order. First come the mode-specific managers.
        /// Next come the stud, common and offset defaults shared by modes 0 and 1, then the mode 0
        /// joins. Last, for every mode, the V-end rule is applied to both the defaults and the
        /// frame.
        /// </summary>
        private void UpdateModelSettings(Autodesk.Revit.DB.Document doc) {
            try {
                try {
                    // Mode 1 first turns off the type preview for the frame's configuration type.
                    // In this block the nogging managers and UpdateDetails are not guarded
                    // separately, so a throw there also skips the bracing and tool-settings
                    // updates.
                    if (_mode == 1) {
                        GLOBAL_SETTINGS.IsTypePreviewVsible(_frame.GetConfigurationType(), false);

                        StandartNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalFreeNoggingsManager?.UpdateFromRuleParameters(doc);
                        CutOpeningNoggingsManager.UpdateFromRuleParameters(doc);
                        this.UpdateDetails(doc);
                        try {
                            _bracingInfoVM.UpdateFromRuleParameters(doc);
                        } catch {
                        }
                        try {
                            _bracingCornerInfoVM.UpdateFromRuleParameters(doc);
                        } catch {
                        }
                        try {
                            _bracingGroupInfoVM.UpdateFromRuleParameters(doc);
                        } catch {
                        }
                        try {
                            instanceToolSettingsVM?.UpdateFromRuleParameters(doc);
                            typeToolSettingsVM?.UpdateFromRuleParameters(doc);
                            _filterTypesVm?.UpdateRuleParameters();
                            _configurationsFilter?.Update();
                        } catch {
                        }
                        try {
                            _bothFrameEndsModifyVm?.UpdateFromRuleParameters();
                        } catch {
                        }
                    }
                } catch {
                }

                try {
                    if (_mode == 0) {
                        instanceToolSettingsVM.UpdateFromRuleParameters(doc);
                        typeToolSettingsVM.UpdateFromRuleParameters(doc);
                        _configurationsFilter?.Update();
                        // Once read back, the instance tool settings' Base object becomes
                        // DefaultWallFrame's tool settings and is persisted.
                        _defaultsFrameInfo.DefaultWallFrame.ToolsSettings = instanceToolSettingsVM.Base;
                        instanceToolSettingsVM.Base.Persist();

                        CommonSettingsVm.UpdateFromRuleParameters(doc);

                        _filterTypesVm.UpdateRuleParameters();

                        StandartNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalFreeNoggingsManager?.UpdateFromRuleParameters(doc);
                        CutOpeningNoggingsManager.UpdateFromRuleParameters(doc);

                        // Mode 0 updates the plate, stud and additional detail managers directly
                        // but not HolesOnPlateManager, which only UpdateDetails reaches.
                        try {
                            DetailsOnPlateManager.UpdateFromRuleParameters(doc);
                        } catch {
                        }
                        try {
                            DetailsOnStudManager.UpdateFromRuleParameters(doc);
                        } catch {
                        }
                        try {
                            AdditionalDetailsManager.UpdateFromRuleParameters(doc);
                        } catch {
                        }

                        try {
                            _bracingInfoVM.UpdateFromRuleParameters(doc);
                        } catch {
                        }
                        try {
                            _bracingCornerInfoVM.UpdateFromRuleParameters(doc);
                        } catch {
                        }
                        try {
                            _bracingGroupInfoVM.UpdateFromRuleParameters(doc);
                        } catch {
                        }
                    }
                } catch {
                } 
                
                try {
                    // Mode 787 writes back only the standard bracing view model.
                    if (_mode == 787) {
                        _bracingInfoVM.UpdateFromRuleParameters(doc);

                    }
                } catch { }

                // Mode 4 writes back into _endSegment through the manager matching its join type,
                // i.e. the manager the end-segment constructor created.
                if (_mode == 4) {
                    if (WallJoinTypeUtils.IsLJoin(_endSegment.JoinType)) {
                        LJoinsManager.UpdateFromRuleParameters(_endSegment);
                    } else if (WallJoinTypeUtils.IsFJoin(_endSegment.JoinType)) {
                        FreeJoinsManager.UpdateFromRuleParameters(_endSegment,doc);
                    } else if (WallJoinTypeUtils.IsVJoin(_endSegment.JoinType)) {
                        VJoinsManager.UpdateFromRuleParameters(_endSegment);
                    }
                }
            } catch {
            }

            try {
                // Mode 3 passes _tJoinInfooo as the target of tJoinInfo's write-back.
                if (_mode == 3) {
                    tJoinInfo.UpdateFromRuleParameters(_tJoinInfooo, doc);
                }
            } catch {
            }



            try {
                // Modes 99, 88 and 999 each write back one view model: the horizontal additional
                // element, the brace group, and the vertical additional element (with false as
                // second argument).
                if (_mode == 99) {
                    _horAdditionalElementInfoVM.UpdateFromRuleParameters(doc);
                }
            } catch {
            }
            try {
                if (_mode == 88) {
                    _bracingGroupInfoVM.UpdateFromRuleParameters(doc);
                }
            } catch {
            }
            try {
                if (_mode == 999) {
                    _verAdditionalElementInfoVM.UpdateFromRuleParameters(doc, false);
                }
            } catch {
            }


            try {
                // Mode 2 first writes the opening view models into the opening's settings, then
                // writes the opening settings view model into the opening and the frame.
                if (_mode == 2) {
                    _openingVmsManager.UpdateFromRuleParameters(_fOpening.OpeningSettings, doc, null, false);
                    _fOpeningSettings.UpdateFromRuleParameters(_fOpening, doc, _frame);
                }
            } catch (Exception) {
            }
            try {
                // Modes 0 and 1 share this block and the three after it.
                if (_mode == 0 || _mode == 1) {
                    _plateVmsManager?.Update();
                }
            } catch {
            }
            try {
                if ((_mode == 0 || _mode == 1)) {
                    // The stud defaults are read from their rule parameters and copied to the
                    // frame's CommonWallFrameInfo, and the switch then sets DGR1 by spacing type.
                    // For Both the start distance is used at both ends: DGL1 300 and DGR1 450 in
                    // the defaults give the frame 300 and 300. The other listed types copy DGL1
                    // and DGR1 as they are, and an unlisted type leaves the frame's DGR1
                    // unchanged.
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.UpdateFromRuleParameters(doc);
                    if (_frame != null) {
                        _frame.CommonWallFrameInfo.DGL1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                        _frame.CommonWallFrameInfo.SameStartEndOffset = _defaultsFrameInfo.DefaultVerticalStudsInfo.SameStartEndOffset;
                        _frame.CommonWallFrameInfo.StudSpacingType = _defaultsFrameInfo.DefaultVerticalStudsInfo.StudSpacingType;
                        _frame.CommonWallFrameInfo.FirstStudSpacingType = _defaultsFrameInfo.DefaultVerticalStudsInfo.FirstStudSpacingType;
                        _frame.CommonWallFrameInfo.Spacing = _defaultsFrameInfo.DefaultVerticalStudsInfo.Spacing;
                        switch (_defaultsFrameInfo.DefaultVerticalStudsInfo.StudSpacingType) {
                            case Config.SpacingType.Start:
                            case Config.SpacingType.ElementInCenter:
                            case Config.SpacingType.SpacingInCenter:
                            case Config.SpacingType.LastCentered:
                            _frame.CommonWallFrameInfo.DGL1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                            _frame.CommonWallFrameInfo.DGR1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1;
                            break;
                        
                            case Config.SpacingType.Both:
                            _frame.CommonWallFrameInfo.DGL1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                            _frame.CommonWallFrameInfo.DGR1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                            break;
                            
                            case Config.SpacingType.End:
                            case Config.SpacingType.FirstCentered:
                                _frame.CommonWallFrameInfo.DGL1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                                _frame.CommonWallFrameInfo.DGR1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1;
                                break;
                            default:
                            break;
                        }                        
                    }
                }
            } catch {
            }

            try {
                if (_mode == 0 || _mode == 1) {
                    // The common info read back here also holds the offset rule parameters that
                    // the modify-frame constructor appends to it.
                    _defaultsFrameInfo.DefaultWallCommonInfo.UpdateFromRuleParameters(doc);
                    _ridgeVmsManager?.Update();
                }
            } catch {
            }

            try {
                if (_mode == 0 || _mode == 1) {
                    _defaultsFrameInfo.DefaultWallOffsetsInfo.UpdateFromRuleParameters(doc);
                    // Each offset value and its not-on-frame-plane flag is copied one by one from
                    // the defaults to the frame.
                    _frame.CommonWallFrameInfo.BottomOffset = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomOffset;
                    _frame.CommonWallFrameInfo.BottomSlopedOffset = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffset;
                    _frame.CommonWallFrameInfo.TopOffset = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.TopOffset;
                    _frame.CommonWallFrameInfo.TopSlopedOffset = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.TopSlopedOffset;
                    _frame.CommonWallFrameInfo.BottomOffsetIsNotOnFramePlane = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomOffsetIsNotOnFramePlane;
                    _frame.CommonWallFrameInfo.BottomSlopedOffsetIsNotOnFramePlane = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffsetIsNotOnFramePlane;
                    _frame.CommonWallFrameInfo.TopOffsetIsNotOnFramePlane = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.TopOffsetIsNotOnFramePlane;
                    _frame.CommonWallFrameInfo.TopSlopedOffsetIsNotOnFramePlane = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.TopSlopedOffsetIsNotOnFramePlane;
                }
            } catch {
            }

            try {
                if (_mode == 0) {
                    // Mode 0 writes the join managers into DefaultWallFrame. The L and T managers
                    // may be absent; the F and V managers are called without a null check, and a
                    // throw from either ends this block.
                    LJoinsManager?.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame);
                    TJoinsManager?.UpdateFromRuleParameters();
                    FreeJoinsManager.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame, doc);
                    VJoinsManager.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame);
                }
            } catch {
            }

            try {
                // Runs for every mode and last, on the defaults and then on the frame, so it sees
                // all values written above.
                LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V.IfDoNotMakePanelsThenVIsCutEnds dc = new LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V.IfDoNotMakePanelsThenVIsCutEnds();
                dc.Process(_defaultsFrameInfo);
                dc.Process(_frame);
            } catch {
            }
        }

        /// <summary>
        /// Four detail managers are updated, each in its own try, so one failure does not stop the
        /// others.
        /// </summary>
        public void UpdateDetails(Autodesk.Revit.DB.Document doc) {
            try {
                HolesOnPlateManager.UpdateFromRuleParameters(doc);
            } catch {
            }
            try {
                DetailsOnPlateManager.UpdateFromRuleParameters(doc);
            } catch {
            }
            try {
                DetailsOnStudManager.UpdateFromRuleParameters(doc);
            } catch {
            }
            try {
                AdditionalDetailsManager.UpdateFromRuleParameters(doc);
            } catch {
            }
        }

        /// <summary>
        /// The opening and joined-opening configs are handled independently, so either, both or
        /// neither branch may run. In the joined branch only the top cripple update is guarded, so
        /// an exception from the earlier calls leaves this method.
        /// </summary>
        public void PersistDefaultSettingsOpening(Autodesk.Revit.DB.Document doc, bool persistToXML = true) {
            if (_openingConfig != null) {
                PersistOpeningFromModifyOpeningConfigs(doc);
            }

            if (_joinedOpeningConfig != null) {
                _joinedTrimmerVM.UpdateFromRuleParameters();
                _joinedOpeningVmsManager.UpdateFromRuleParameters();
                _joinedBottomTrimmerVm.UpdateFromRuleParameters();
                _joinedBottomTrimmerCustomVm.UpdateCustomJoinParameters();
                try {
                    _joinedOpeningVmsManager.TopCripple.UpdateRuleParameters();
                } catch {
                }
            }
        }

        public void PersistOpeningFromModifyOpeningConfigs(Autodesk.Revit.DB.Document doc) {
            try {
                // The material type comes from the main window's combo box. A selection that is
                // not an EnumerationMember, or whose value is not a StructuralMaterialType,
                // throws, and the configuration keeps its previous material.
                _openingConfig.MeterialType = ((_formWindow.cbMaterialType.SelectedItem as EnumerationMember).Value as StructuralMaterialType?).Value;
            } catch {
            }
            try {
                // The opening view models are written into _openingConfig before the config reads
                // its own rule parameters; a throw in the first call skips the second.
                _openingVmsManager.UpdateFromRuleParameters(_openingConfig, doc, null, false);
                _openingConfig.UpdateFromRuleParameters(doc);
            } catch {
            }
        }

        public FrameDetailsConfiguration DetailsConfiguration { get; set; }
    }
}
