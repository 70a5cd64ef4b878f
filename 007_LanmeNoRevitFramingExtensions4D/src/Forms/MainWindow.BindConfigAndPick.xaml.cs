/*
 * Binds a chosen framing configuration (joined opening, opening or details) into the dialog.
 * Binding rebuilds the object behind the tab tree, fills the material combobox with one entry,
 * updates the validity warning and then notifies OpenningConfigurationChanged listeners. The same
 * window also opens in reduced layouts for editing additional horizontal members and vertical
 * support studs. In those layouts a pick command hides the window, lets the user select a model
 * element, recalculates an offset, runs the caller's afterPick callback and opens the dialog
 * again. Selecting a layer row or column switches the configuration type or the active
 * configuration, and length text boxes are rewritten in project units when they lose focus.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.BimCore.Services;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Repository.Configuration;
using Autodesk.Revit.UI;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using LanmeNo.Wpf.Extensions.Enums;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Service;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport.Service;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Forms.HostLink;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Styles;
using LanmeNo.Wpf.Styles.CustomTemplates.TabControls;
using LanmeNo.Common.UI;

#nullable enable

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
    {
        /// <summary>
        /// Order matters: the material handler is detached before the combobox is refilled, so
        /// assigning SelectedItem there cannot call RefreshControls on the previous WPF object. It
        /// is reattached in its own try, so it returns even when binding fails.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType,
            TypesFilter typesFilter, bool extendEndsEnabled, ConfigurationType ct)
        {
            var bound = false;
            try
            {
                try
                {
                    // Removing a handler that was never attached does nothing in C#, so this is
                    // harmless on the first call.
                    cbMaterialType.SelectionChanged-= CbMaterialType_OnSelectionChanged;
                }
                catch
                {
                }
                SetWarningLabels(configBase);
                InitMaterialsCombobox(materialType);
                // Reset so that a configuration of any other kind leaves WPF null. WPF.TreeTabs
                // then throws, the outer catch skips the rest of the binding, and the tab list
                // keeps its old selection.
                WPF = null;
                if (configBase is JoinedOpeningConfig)
                {
                    var v_JoinedOpeningConfig = configBase as JoinedOpeningConfig;
                    // Joined openings use the materialType argument, and the DefaultFrameInfoWPF
                    // overload takes the join type in place of an opening type.
                    WPF = new DefaultFrameInfoWPF(v_JoinedOpeningConfig.JoinType, new DefaultFrameInfo(), extendEndsEnabled, v_JoinedOpeningConfig, ProjectDocument,
                            _globalBeams, this, _ft, ct, materialType, typesFilter)
                        {FormMultiConfigController = this._ConfigController, CC = OpeningConfigOrJoinedOpeningConfigController};
                    
                }
                else if (configBase is FrameInfoOpeningConfig)
                {
                    var v_OpeningConfig = (FrameInfoOpeningConfig) configBase;
                    // Unlike the joined branch, this one takes its material from GLOBAL_STATE
                    // rather than from the materialType argument.
                    WPF = new DefaultFrameInfoWPF(v_OpeningConfig.OpeningType, typesFilter,
                            extendEndsEnabled, new DefaultFrameInfo(), v_OpeningConfig, ProjectDocument,
                            _globalBeams, this, _ft, ct, GLOBAL_STATE.GetCurrentStructuralMaterialType())
                        {FormMultiConfigController = this._ConfigController, CC = OpeningConfigOrJoinedOpeningConfigController};
                }
                else if (configBase is FrameDetailsConfiguration)
                {
                    var frameDetailsConfiguration = configBase as FrameDetailsConfiguration;
                    // Details bind against _globalDetails instead of _globalBeams and also receive
                    // _RefreshControls.
                    WPF = new DefaultFrameInfoWPF(frameDetailsConfiguration, ProjectDocument,
                            _globalDetails, this, _ft, ct, _RefreshControls, materialType)
                    {FormMultiConfigController = _ConfigController, CC = OpeningConfigOrJoinedOpeningConfigController};
                }

                // Clearing first makes WPF re-evaluate every binding even if TreeTabs returns the
                // same instance as before, because assigning an equal reference raises no
                // DataContextChanged.
                DataContext = null;
                DataContext = WPF.TreeTabs;
                // Selects the first tab so the newly bound tree always opens at its start.
                listBox.SelectedIndex = 0;
                bound = true;
            }
            catch
            {
            }
            try
            {
                cbMaterialType.SelectionChanged+= CbMaterialType_OnSelectionChanged;

            }
            catch
            {
            }
            try
            {
                // Listeners get the configuration together with OpeningConfData. The labels are
                // evaluated again afterwards, so any change the listeners make to IsValid is
                // reflected in the buttons and the warning.
                if (bound && OpenningConfigurationChanged != null)
                {
                    OpenningConfigurationChanged.Invoke(configBase, OpeningConfData);
                    SetWarningLabels(configBase);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The combobox never offers a choice: the list holds exactly one entry matching the
        /// current material, so the user sees the material but cannot switch to another.
        /// </summary>
        private void InitMaterialsCombobox(StructuralMaterialType materialType)
        {
            try
            {
                var list = new System.Collections.Generic.List<EnumerationMember>();
                var m_Wood = new EnumerationMember();
                m_Wood.Description = "Wood1";
                m_Wood.Value = StructuralMaterialType.Wood;
                var m_Steel = new EnumerationMember();
                m_Steel.Description = "Steel1";
                m_Steel.Value = StructuralMaterialType.Steel;
                var m_PrecastConcrete = new EnumerationMember();
                m_PrecastConcrete.Description = "Precast Concrete1";
                m_PrecastConcrete.Value = StructuralMaterialType.PrecastConcrete;
                // Any value other than Wood or PrecastConcrete falls through to the Steel entry.
                // For example, with StructuralMaterialType.Concrete the list holds only Steel,
                // First then throws InvalidOperationException, and the catch leaves the combobox
                // filled with no selection.
                if (materialType == StructuralMaterialType.Wood)
                    list.Add(m_Wood);
                else if (materialType == StructuralMaterialType.PrecastConcrete)
                    list.Add(m_PrecastConcrete);
                else
                {
                    list.Add(m_Steel);
                }

                // A locally set null stops the combobox from inheriting the window's DataContext,
                // which is the tab tree bound in BindCurrentConfig.
                cbMaterialType.DataContext = null;
                cbMaterialType.ItemsSource = list;
                cbMaterialType.DisplayMemberPath = "Description";
                cbMaterialType.SelectedItem = list.First(x => (StructuralMaterialType)x.Value == materialType);
            }
            catch
            {
            }
        }

        /// <summary>
        /// OK and Apply are enabled only for a valid configuration. The text is always the
        /// missing-types message, and it is visible only when the configuration is invalid.
        /// </summary>
        private void SetWarningLabels(IXmlConfigurationBase configBase)
        {
            try
            {
                buttonOk.IsEnabled = buttonApply.IsEnabled = configBase.IsValid;
                labelWarning.Content = Ac.Mui.Localization.GetString("warningSomeTypesInConfNotFound",
                    "Some types in the configuration were not found in the current project.");
                if (configBase.IsValid)
                {
                    // The foreground is assigned only on the valid path, and both valid branches
                    // end with the label collapsed.
                    labelWarning.Foreground =
                        Theme.GetResource(ThemeResourceKey.RegularErrorText) as
                            SolidColorBrush;
                    if (configBase is FrameInfoOpeningConfig)
                    {
                        // For opening configurations this call currently also only collapses the
                        // label, so the result is the same as the else branch.
                        ShowOldOpeningsWillBeReplacedWithCutomOpeningsWarning();
                    }
                    else
                    {
                        labelWarning.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    labelWarning.Visibility = Visibility.Visible;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Public so other code can hide the warning label; it only collapses the label.
        /// </summary>
        public void ShowOldOpeningsWillBeReplacedWithCutomOpeningsWarning()
        {
            labelWarning.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Rebuilds the dependent controls for the chosen material. It does nothing when CC is null
        /// or the selected item carries no value, and a null WPF throws into the catch.
        /// </summary>
        private void CbMaterialType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (WPF.CC != null && cbMaterialType.SelectedItem is EnumerationMember x
                                   && x.Value != null)
                {
                    WPF.CC.RefreshControls((StructuralMaterialType) x.Value);
                   
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Static, so it can be opened without a MainWindow instance. The shop-drawing window is
        /// modal, and showStagsWindow is handed to its config manager rather than being called
        /// here.
        /// </summary>
        public static void ShowShopDrawingsForm(Document doc, Action showStagsWindow)
        {
            try
            {
                var p_win = new FramingWorkshopConfigShower(doc).InitWorkshopDrawingForm("", false);
                p_win.ConfigManager.SetShowSTagsAction(showStagsWindow);
                p_win.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reuses this window as a compact editor for an additional horizontal member. The
        /// configuration selection areas are hidden, and size and position are bound to their own
        /// settings file after the fixed size is assigned.
        /// </summary>
        public void ShowDialogModifyAdditional(Action afterPick)
        {
            try
            {
                this.Width = 1170;
                this.Height = 985;
                configGrid.Visibility = Visibility.Collapsed;
                configBorder.Visibility = Visibility.Collapsed;
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(this,
                    "HorizontalAdditionalWindowSettings.xml", true, true);
                // Stored so the pick command can run the callback and reopen the dialog in this
                // same layout.
                this._afterPick = afterPick;
                var offsetFrom =
                    this._WPF.HorAdditionalElementInfoVm?.RuleParameters.FindParameter(
                        "pickElementToOffsetFrom");
                // The pick button is wired only when the parameter exists and supports a command.
                // A null HorAdditionalElementInfoVm leaves offsetFrom null, so no command is
                // attached.
                var withComand = offsetFrom as RuleParameterExtendedWithCommand;
                if (withComand != null)
                {
                    withComand.Command = new RelayCommandWithRS(obj => { this.CommandClickedPickElementAdditionalHorizontal(); },
                        obj => true);
                }
            }
            catch
            {
            }
            // Outside the try, so the dialog is still shown if the setup above throws.
            ShowDialog();
        }

        /// <summary>
        /// Hidden so the user can pick in the model view. The current parameter values are pushed
        /// into the view model before the offset service reads the frame.
        /// </summary>
        private void CommandClickedPickElementAdditionalHorizontal()
        {
            try
            {
                Visibility = Visibility.Hidden;
                _WPF.HorAdditionalElementInfoVm.UpdateFromRuleParameters(ProjectDocument);
                var offsetService = new AdditionalHorizontalPickElementRecalculateOffset(_WPF.Frame.CommonWallFrameInfo.FrameV,
                    _WPF.AdditionlElementInfo, new UIDocument(ProjectDocument), _WPF.Frame);
                // The pick result is not checked, so afterPick runs and the dialog reopens whether
                // or not an element was chosen.
                offsetService.SelectElementRecalculateOffset();
                _afterPick();
                // Reopening through ShowDialogModifyAdditional rewires the pick command for the
                // next pick. If any step throws while the window is hidden, the catch reopens it
                // in the same layout.
                ShowDialogModifyAdditional(_afterPick);
            }
            catch
            {
                if (Visibility != Visibility.Visible)
                    ShowDialogModifyAdditional(_afterPick);
            }
        }

        /// <summary>
        /// Compact layout for editing a vertical support stud, with its own window settings file so
        /// it remembers a separate size from the horizontal editor.
        /// </summary>
        public void ShowDialogModifySupportStud(Action afterPick)
        {
            try
            {
                configGrid.Visibility = Visibility.Collapsed;
                configBorder.Visibility = Visibility.Collapsed;
                this.Width = 780;
                this.Height = 640;
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(this,
                    "VerticalAdditionalWindowSettings.xml", true, true);
                this._afterPick = afterPick;
                // Picking an element to offset from applies only to stud create data; for other
                // kinds of _base1 the button gets no command.
                if (_WPF.VerAdditionalElementInfoVm._base1 is AdditionalVerticalAdditionalStudCreateData)
                {
                    var offsetFrom =
                        _WPF.VerAdditionalElementInfoVm.RuleParameters.FindParameter(
                            "pickElementToOffsetFrom") as RuleParameterExtendedWithCommand;
                    if (offsetFrom != null)
                    {
                        offsetFrom.Command = new RelayCommandWithRS(obj => { this.CommandClickedPickElementVerticalSupport(); },
                            obj => true);
                    }
                }
            }
            catch
            {
            }
            ShowDialog();
        }

        /// <summary>
        /// Same wiring as the support-stud editor but without resizing, hiding the configuration
        /// areas or binding window settings. After a pick the window returns through
        /// ShowDialogModifySupportStud, so it reopens in the support-stud layout.
        /// </summary>
        public void ShowDialogModifyAdditionalVerticalBlock(Action afterPick)
        {
            try
            {
                this._afterPick = afterPick;
                if (_WPF.VerAdditionalElementInfoVm._base1 is AdditionalVerticalAdditionalStudCreateData)
                {
                    var offsetFrom =
                        _WPF.VerAdditionalElementInfoVm.RuleParameters.FindParameter(
                            "pickElementToOffsetFrom") as RuleParameterExtendedWithCommand;
                    if (offsetFrom != null)
                    {
                        offsetFrom.Command = new RelayCommandWithRS(obj => { this.CommandClickedPickElementVerticalSupport(); },
                            obj => true);
                    }
                }
            }
            catch
            {
            }
            ShowDialog();
        }

        /// <summary>
        /// Builds the offset service from the frame manager of the frame's host. The cast yields
        /// stud create data because the command is wired only for that type.
        /// </summary>
        private void CommandClickedPickElementVerticalSupport()
        {
            try
            {
                Visibility = Visibility.Hidden;
                _WPF.VerAdditionalElementInfoVm.UpdateFromRuleParameters(ProjectDocument, false);
                
                var offsetService = new VerticalSupportPickElementRecalculateOffset(
                    WallFramingManager.GetFrameManager(_WPF.Frame.CommonWallFrameInfo.GetFrameHost(ProjectDocument), _WPF.Frame), _WPF.VerAdditionalElementInfoVm._base1 as AdditionalVerticalAdditionalStudCreateData);
                
                // The offset is written only when selection succeeds. The chained assignment gives
                // Offset and DistanceFromLock the same value, for example 0.5 for both.
                if (offsetService.SelectElementRecalculateOffset(out double newOffset))
                {
                    _WPF.AdditionlVertElementInfo.Settings.LockToElementSettings.Offset = 
                        _WPF.AdditionlVertElementInfo.Settings.LockToElementSettings.DistanceFromLock = newOffset;
                }
                
                // Runs after both outcomes of the pick, and the window then reopens in the
                // support-stud layout.
                _afterPick();
                ShowDialogModifySupportStud(_afterPick);
            }
            catch
            {
                if (Visibility != Visibility.Visible)
                    ShowDialogModifySupportStud(_afterPick);
            }
        }

        private void HandleHostLinkButtonClicked(object sender, RoutedEventArgs e)
        {
            HostLinkSettingsVisible = !HostLinkSettingsVisible;
        }

        /// <summary>
        /// Reacts only to column or row selections. The layer's configuration name must appear
        /// among the allowed configurations for that layer type, with NONE entries excluded.
        /// </summary>
        private void HandleFamilyTypeLayersSettingsFramingConfigSelection(object sender, LayerSelectedEventArgs eventArgs)
        {
            if (eventArgs.SelectionSource != LayerSelectionSource.Column 
                && eventArgs.SelectionSource != LayerSelectionSource.Row) 
                return;
            
            var newConfigType = ConfigurationTypeToFrameLayerTypeMapper.MapTo(eventArgs.LayerType);
            var foundItem = ConfigurationTypeToFrameLayerTypeMapper.GetAllowed(
                    _frameHostTypesConfig?.AllFramingConfigurations, eventArgs.LayerType)
                .Where(x => x.Ct != ConfigurationType.NONE)
                .Any(x => x.Name == eventArgs.FramingConfigName);
            if (newConfigType == ConfigurationType.NONE || !foundItem)
                return;

            // Finds the option in the configuration type rule whose KeyPROP parses to the mapped
            // type. A KeyPROP that fails to parse yields default(ConfigurationType).
            var rp = WPF.CommonSettingsVm.RuleParameters.FirstOrDefault(x => x.Name == "ruleConfigurationType");
            var keyValue = rp?.KeyValues.FirstOrDefault(x =>
            {
                System.Enum.TryParse(x.KeyPROP, out ConfigurationType ctp);
                return ctp == newConfigType;
            });

            if (keyValue is null)
                return;
            
            var currentConfigType = CurrentConfiguration.DefaultCommonFramingSettings.ConfigType;

            // When the type changes, the active name is stored before the type combobox changes,
            // so it is already set while that selection change is processed. When the type stays
            // the same, the matching configuration is selected by name directly, and nothing
            // happens if no item matches.
            if (newConfigType != currentConfigType)
            {
                WPF.FormMultiConfigController.ActiveConfigName = eventArgs.FramingConfigName;
                cbConfigType.SelectedValue = keyValue.KeyPROP;
            }
            else
            {
                var targetConfig = cbConfigs.Items.OfType<FrameConfigurationInfo>()
                    .FirstOrDefault(x => x.ConfigurationName == eventArgs.FramingConfigName);
                if(targetConfig is null)
                    return;

                cbConfigs.SelectedItem = targetConfig;
            }
        }

        /// <summary>
        /// Normalises typed lengths by parsing the text into an API length and formatting it back
        /// in the document's display units. The ?. skips text boxes that have no binding, and
        /// UpdateSource writes the rewritten text to the bound property immediately.
        /// </summary>
        private void TextBox_OnPreviewLostKeyboardFocus(object sender, RoutedEventArgs e)
        {
            if (e.Source is TextBox t)
            {
                bool isValid = false;
                var textValue = MyUnit.ConvertFromApiToVisibleStringValue(
                    MyUnit.ConvertLengthToApiFromVisibleStringValue(
                        t.Text, ProjectDocument, ref isValid),
                    ProjectDocument, SpecTypeId.Length);
                t.Text = textValue;
                t.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
        }
    }
}
