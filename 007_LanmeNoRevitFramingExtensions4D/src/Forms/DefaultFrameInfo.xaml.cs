/*
 * Builds the settings form's tree of rule-parameter tabs for one framing item picked by the
 * constructor overload: an opening, a T join, a horizontal or vertical additional element, a stud
 * split, an additional vertical block, a brace group or bracing. Every overload chains to the
 * two-argument constructor with the host type and the frame's filter, which runs first, so
 * `_typesFilter` and `_eventAggregator` are read only after it has finished. Each body then stores
 * the main window, mode and document, starts a fresh `treeTabs` collection, builds one view model
 * and calls its parameter-creation method. That view model is wrapped in a single tab and added to
 * `treeTabs`. Most overloads then retrigger the beam-type parameter and call
 * `ReInitByConfigurationType` with the frame's configuration type. The stud split and vertical
 * block overloads skip both steps and instead return their view model through an out parameter.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Ac.Mui;
using Autodesk.Revit.DB;
using Prism.Events;
using Autodesk.Revit.DB.Structure;
using Util = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using StudSplit = LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit;

#pragma warning disable 618
#pragma warning disable 1591

// ReSharper disable ExpressionIsAlwaysNull
// ReSharper disable ConditionIsAlwaysTrueOrFalse
// ReSharper disable PossibleNullReferenceException
// ReSharper disable NotResolvedInText
// ReSharper disable UnusedVariable

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    ///     Interaction logic for DefaultFrameInfo.xaml
    /// </summary>
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Opening overload: edits a `DefaultOpeningFrameInfo` built from the opening's settings
        /// and shows it as one tab whose name, tag and icon depend on whether the Revit opening is
        /// a door, a window or something else.
        /// </summary>
        public DefaultFrameInfoWPF(FrameOpening fOpening, TotalFrame frame, Document doc, int mode,
            Util.BeamTypesCahce beamCache, MainWindow mainWindow, FrameHostType ft) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _fOpening = fOpening;
            _mode = mode;
            _frame = frame;
            // Default frame settings are cached here because later steps and other members read
            // `_defaultsFrameInfo` rather than asking the frame again.
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;
            this.treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // A new `DefaultOpeningFrameInfo` is filled from the opening's current settings by
            // `CopyBaseClassValuesToDerivedClass`, so the form works on this derived instance.
            _fOpeningSettings = new DefaultOpeningFrameInfo();
            fOpening.OpeningSettings.CopyBaseClassValuesToDerivedClass(_fOpeningSettings);

            var configType = frame.GetConfigurationType();
            // The configuration type is fetched once and reused for both parameter builds and for
            // `ReInitByConfigurationType` at the end; the empty string and the four-space string
            // are passed as given.
            _fOpeningSettings.CreateRuleParameters(fOpening, doc, "", "    ", configType,
                GLOBAL_STATE.GetCurrentStructuralMaterialType());

            // Cripple block settings are taken from the opening's top and bottom managers after
            // `CreateRuleParameters`, so they are in place before the view-model manager builds
            // its parameters from `_fOpeningSettings`.
            _fOpeningSettings.TopCrippleBlock.Settings = _fOpening.TopCrippleStudsManager.GetTopCrippleSettings();
            _fOpeningSettings.BottomCrippleBlock.Settings = _fOpening.BottomCrippleStudsManager.GetBottomCrippleSettings();

            _openingVmsManager = new OpeningVmsManager(_typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, _eventAggregator, _formWindow);
            // The material passed here is `MaterialClassHeader` cast to `StructuralMaterialType`,
            // so it comes from the opening settings rather than from the global state used two
            // steps earlier.
            _openingVmsManager.CreateRuleParameters(_fOpeningSettings, doc, beamCache, configType, (StructuralMaterialType)_fOpeningSettings.MaterialClassHeader, false, true);

            // Default tab, used for openings that are neither doors nor windows and whenever the
            // category lookup below throws: generic opening caption, tag "OpeningFraming" and,
            // later, the generic opening icon.
            NameIRuleParameterProviderExtended tabCorVm = new NameIRuleParameterProviderExtended(treeInfo.OpeningFraming.DisplayName, _openingVmsManager.GetTabs(), "OpeningFraming", Visibility.Collapsed);
            string tabIcon = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/Opening_Framing.png";
            bool doorOrWindow = false;
            // Any exception while resolving the Revit element or its category is swallowed,
            // leaving the default tab and icon unchanged, so a missing opening does not stop the
            // form from opening.
            try
            {
                var openingElement = fOpening.OpeningInfo.GetOpening(doc);
                // Category ids are compared as 64-bit values through `IntOrLong`, matching the
                // built-in category enum cast to long.
                if (openingElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors)
                {
                    tabIcon = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/Door_Framing.png";
                    doorOrWindow = true;
                }
                else if (openingElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
                {
                    tabIcon = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/Window_Framing.png";
                    // Windows get a new tab object with their own caption and tag "WindowFraming",
                    // again over the manager's tabs.
                    tabCorVm = new NameIRuleParameterProviderExtended(treeInfo.WindowFraming.DisplayName, _openingVmsManager.GetTabs(), "WindowFraming", Visibility.Collapsed);
                }
            }
            catch
            {
                // ignore
            }
            // For doors the tag, caption and icon all come from `treeInfo.DoorFraming`; the door
            // pack URI chosen above is not applied.
            if (doorOrWindow)
            {
                tabCorVm.TAG = "DoorFraming";
                tabCorVm.Name = treeInfo.DoorFraming.DisplayName;
                tabCorVm.ImageResourceName = treeInfo.DoorFraming.ResourceImage;
            }
            else
            {
                // Windows and other openings take the icon URI chosen above, which is still the
                // generic opening icon when the lookup failed.
                tabCorVm.ImageResourceName = tabIcon;
            }
            this.treeTabs.Add(tabCorVm);

            // The beam-type retrigger runs only after the tab is in `treeTabs`, and before
            // `ReInitByConfigurationType`.
            _openingVmsManager.ReTriggerBeamTypesOpening();

            this.ReInitByConfigurationType(configType);
            // Each opening form ends by asking the main window to show its warning about old
            // openings being replaced with custom ones.
            mainWindow.ShowOldOpeningsWillBeReplacedWithCutomOpeningsWarning();
        }

        /// <summary>
        /// T-connection overload: a single `TJoinInfoVm` is shown under the literal caption "T
        /// Connection" with an empty tag.
        /// </summary>
        public DefaultFrameInfoWPF(TJoinInfo tJoinInfooo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow,
            Util.BeamTypesCahce beamCache, FrameHostType ft) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _tJoinInfooo = tJoinInfooo;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;
            this.treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // The view model receives the filter, the wood-formula switch and the event
            // aggregator, then builds parameters from the join info, frame, beam cache and
            // configuration type.
            this.tJoinInfo = new TJoinInfoVm(_typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, _eventAggregator);
            this.tJoinInfo.CreateRuleParameters(tJoinInfooo, doc, frame, beamCache, frame.GetConfigurationType());

            string tabCaption = "T Connection";

            var tcontrol = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                tJoinInfo
            };

            var tabCorVm = new NameIRuleParameterProviderExtended(tabCaption, tcontrol, "", Visibility.Collapsed)
            {
                ImageResourceName = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/T_Connections.png"
            };
            this.treeTabs.Add(tabCorVm);

            // Uses the exact-name lookup that combines the join's group name with "ruleBeamType".
            this.ReTriggerBeamTypesTJoin();

            this.ReInitByConfigurationType(frame.GetConfigurationType());
        }


        /// <summary>
        /// Horizontal additional-element overload: the view model comes from
        /// `HorizontalAdditonalNoggingVmFactory.CreateStandard` and is shown under the horizontal
        /// additional-elements tab.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalElementCreateData additionalElementInfo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, Util.BeamTypesCahce beamCache, FrameHostType ft, FormShowReason formShowReason) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _additionlElementInfo = additionalElementInfo;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;
            this.treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();


            this._horAdditionalElementInfoVM = HorizontalAdditonalNoggingVmFactory.CreateStandard(_additionlElementInfo, frame, _typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, doc, formShowReason, _eventAggregator);
            // Parameter creation takes the configuration type from the cached defaults, while
            // `ReInitByConfigurationType` below takes it from the frame, so the two may differ.
            _horAdditionalElementInfoVM.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType,
                GLOBAL_STATE.GetCurrentStructuralMaterialType());
            // The view model's display name is localized, while the tab caption comes from
            // `treeInfo`.
            _horAdditionalElementInfoVM.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalAdditionalElements", "");
            string tabCaption = treeInfo.HorAdditionalElements.DisplayName;
            
            var tcontrol = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _horAdditionalElementInfoVM
            };
            var tabCorVm = new NameIRuleParameterProviderExtended(tabCaption, tcontrol, "HorAdditionalElements", Visibility.Collapsed)
            {
                ImageResourceName = treeInfo.HorAdditionalElements.ResourceImage
            };
            this.treeTabs.Add(tabCorVm);

            // `ReTriggerBeamType` searches `tJoinInfo` by substring and swallows any failure, so
            // construction carries on regardless.
            ReTriggerBeamType();
            this.ReInitByConfigurationType(frame.GetConfigurationType());
        }
        
        /// <summary>
        /// Stud-split overload: `_frame` and `_defaultsFrameInfo` are not set, no beam-type
        /// retrigger or configuration re-init runs, and the caller receives the view model through
        /// `splitStudSettingsVm`.
        /// </summary>
        public DefaultFrameInfoWPF(StudSplit.StudSplitSettings additionalElementInfo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, FrameHostType ft, FormShowReason formShowReason, string tabCaption, out StudSplit.ViewModel.SplitStudSettingsVm splitStudSettingsVm) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _mode = mode;
            _doc = doc;
            this.treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            
            // The view model gets this callback to enable or disable the main window's OK button,
            // for example while its input is invalid.
            Action<bool> setButtonEnabled = enable =>
            {
                mainWindow.buttonOk.IsEnabled = enable;
            };
            splitStudSettingsVm = new StudSplit.ViewModel.SplitStudSettingsVm(additionalElementInfo, tabCaption, setButtonEnabled);
            splitStudSettingsVm.CreateRuleParameters(doc, formShowReason);
            splitStudSettingsVm.DisplayName = tabCaption;
            string displayName = splitStudSettingsVm.DisplayName;
            
            var tcontrol = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                splitStudSettingsVm
            };
            // The tag "XX" and the horizontal additional-elements icon are shared with the
            // additional vertical block overload.
            var tabCorVm = new NameIRuleParameterProviderExtended(displayName, tcontrol, "XX", Visibility.Collapsed)
            {
                ImageResourceName = treeInfo.HorAdditionalElements.ResourceImage
            };
            this.treeTabs.Add(tabCorVm);
        }

        /// <summary>
        /// Additional vertical block overload: the material type comes from the `mt` argument
        /// rather than the global state, and the view model is returned to the caller through
        /// `settingsVm`.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, Util.BeamTypesCahce beamCache, FrameHostType ft, StructuralMaterialType mt, string tabCaption, out AdditionalVerticalBlockVm settingsVm) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _mode = mode;
            _doc = doc;
            this.treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // The stud type comes from a static helper on the view model, not from the frame.
            var studType = AdditionalVerticalBlockVm.GetStudType();

            // `AdditionalStudSelectExternalElementChanged` is passed so the OK button caption
            // follows the view model's select-external-element state.
            settingsVm = new AdditionalVerticalBlockVm(settings, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, studType, true, frame.CommonWallFrameInfo.Filter, doc, AdditionalStudSelectExternalElementChanged, false, _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs());
            settingsVm.CreateCustomJoinRuleParameters(beamCache, frame.GetConfigurationType(), mt, true);

            settingsVm.DisplayName = tabCaption;
            string displayName = settingsVm.DisplayName;

            var tcontrol = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                settingsVm
            };
            var tabCorVm = new NameIRuleParameterProviderExtended(displayName, tcontrol, "XX", Visibility.Collapsed)
            {
                ImageResourceName = treeInfo.HorAdditionalElements.ResourceImage
            };
            this.treeTabs.Add(tabCorVm);

        }

        /// <summary>
        /// Brace-group overload: the view model wraps the group's settings and is always created
        /// with `ModifyInstanceConfiguration` as its show reason.
        /// </summary>
        public DefaultFrameInfoWPF(BraceGroup braceGroup, TotalFrame frame, Document doc, int mode,
            MainWindow mainWindow, Util.BeamTypesCahce beamCache, FrameHostType ft, FormShowReason formShowReason) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;
            this.treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            this._bracingGroupInfoVM = new BraceGroupSettingsVM(braceGroup.Settings, FormShowReason.ModifyInstanceConfiguration, _typesFilter, frame.GetConfigurationType(), frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            // Parameters use the cached defaults' configuration type, while the view model and the
            // re-init use the frame's.
            this._bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            string tabCaption = treeInfo.Brace.DisplayName;

            var tcontrol = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _bracingGroupInfoVM
            };
            var tabCorVm = new NameIRuleParameterProviderExtended(tabCaption, tcontrol, "Brace", Visibility.Collapsed)
            {
                ImageResourceName = treeInfo.Brace.ResourceImage
            };
            this.treeTabs.Add(tabCorVm);

            this.ReTriggerBeamType();
            this.ReInitByConfigurationType(frame.GetConfigurationType());

        }

        /// <summary>
        /// Bracing overload: mirrors the brace-group form but wraps a `BracingInfo` and takes the
        /// configuration type from the frame throughout.
        /// </summary>
        public DefaultFrameInfoWPF(BracingInfo bracingInfo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow,
            Util.BeamTypesCahce beamCache, FrameHostType ft) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;
            this.treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            this._bracingInfoVM = new BracingInfoVM(bracingInfo, _typesFilter, frame.GetConfigurationType(), frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            this._bracingInfoVM.CreateRuleParameters(doc, beamCache, frame.GetConfigurationType());
            string tabCaption = treeInfo.Brace.DisplayName;

            var tcontrol = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _bracingInfoVM
            };
            var tabCorVm = new NameIRuleParameterProviderExtended(tabCaption, tcontrol, "Brace", Visibility.Collapsed)
            {
                ImageResourceName = treeInfo.Brace.ResourceImage
            };
            this.treeTabs.Add(tabCorVm);

            this.ReTriggerBeamType();
            this.ReInitByConfigurationType(frame.GetConfigurationType());

        }

        /// <summary>
        /// Vertical additional-element overload; `isModify` selects between editing an existing
        /// element and creating a new one.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalVerticalInfo additionalInfo, TotalFrame frame, Document doc, int mode, MainWindow mainWindow, Util.BeamTypesCahce beamCache, FrameHostType ft, bool isModify, AdditionalElementType additionalElementType, bool showSelectStartOffsetElementButton = false) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            _formWindow = mainWindow;
            _additionlVertElementInfo = additionalInfo;
            _mode = mode;
            _frame = frame;
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;
            this.treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            // When modifying, no callback is passed, so the OK button caption is never switched to
            // the select-external-element text.
            if (isModify)
            {
                this._verAdditionalElementInfoVM = new VerAdditionalElementVM(_additionlVertElementInfo, frame.GetConfigurationType(), _typesFilter, null);
            }
            else
            {
                this._verAdditionalElementInfoVM = new VerAdditionalElementVM(_additionlVertElementInfo, frame.GetConfigurationType(), _typesFilter, AdditionalStudSelectExternalElementChanged);
            }
            // The start-offset element button is requested only when the flag is set and the
            // element type is `SupportStudVertical`; `isModify` and the event aggregator are also
            // forwarded.
            this._verAdditionalElementInfoVM.CreateRuleParameters(doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                additionalElementType, _eventAggregator, isModify, showSelectStartOffsetElementButton && additionalElementType == AdditionalElementType.SupportStudVertical);
            string tabCaption = treeInfo.HorAdditionalElements.DisplayName;

            var tcontrol = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
            {
                _verAdditionalElementInfoVM
            };
            // The caption is the horizontal additional-elements name, while the tag and icon are
            // the vertical ones.
            var tabCorVm = new NameIRuleParameterProviderExtended(tabCaption, tcontrol, "VerAdditionalElements", Visibility.Collapsed)
            {
                ImageResourceName = treeInfo.VerAdditionalElements.ResourceImage
            };
            this.treeTabs.Add(tabCorVm);
            ReTriggerBeamType();
            var configurationType = frame.GetConfigurationType();
            this.ReInitByConfigurationType(configurationType );
        }

        /// <summary>
        /// Callback given to the vertical view models: true shows the localized
        /// select-external-element caption on the OK button, false restores the localized OK
        /// caption.
        /// </summary>
        private void AdditionalStudSelectExternalElementChanged(bool selectExternalElement)
        {
            if (selectExternalElement)
            {
                _formWindow.buttonOk.Content = Localization.GetString("buttonSelectExternalElement");
            }
            else
            {
                _formWindow.buttonOk.Content = Localization.GetString("buttonOK");
            }
        }

        

        /// <summary>
        /// Retriggers the T-join beam-type parameter, found by exact name as group name plus
        /// "ruleBeamType". If none matches, `FirstOrDefault` passes null on. Every exception is
        /// swallowed, so the calling constructor always completes.
        /// </summary>
        private void ReTriggerBeamTypesTJoin()
        {
            try
            {
                try
                {
                    RetriggerRuleParameter(this.tJoinInfo.RuleParameters.FirstOrDefault(x => x.Name == tJoinInfo.GroupName + "ruleBeamType"));
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Retriggers the first `tJoinInfo` rule parameter whose name contains "ruleBeamType", so a
        /// prefixed name such as one starting with a group name also matches. Every exception is
        /// swallowed, so the constructors that call it always complete.
        /// </summary>
        private void ReTriggerBeamType()
        {
            try
            {
                try
                {
                    RetriggerRuleParameter(this.tJoinInfo.RuleParameters.FirstOrDefault(x => x.Name.Contains("ruleBeamType")));
                }
                catch
                {
                }
            }
            catch
            {
            }
        }
    }
}
