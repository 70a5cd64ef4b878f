/*
 * Adds a new tab to the rule category selected in the list box. It also handles the window's
 * function keys, copies a typed Framing value to every stud mark, and supplies a short
 * BindCurrentConfig overload. btAddTab_Click branches on the category's TAG. For noggings it
 * clones the selected tab's settings, or builds defaults if that fails. It then appends the result
 * either to the loaded frame's managers or, when no frame is loaded, to CurrentConfiguration
 * followed by a UI reload. The detail and hole categories map tab 0 to a base object and later
 * tabs to its AdditionalTabs list, and the connection categories hand off to their own managers.
 * The two data grid handlers share the cellValueChanging flag, which stops a Framing edit from
 * being applied again while it is being applied.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Events;
using LanmeNo.CompoundStructureExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using HelixToolkit.Wpf;
using Microsoft.Win32;
using Application = System.Windows.Application;
using Border = System.Windows.Controls.Border;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using Point3D = System.Windows.Media.Media3D.Point3D;
using TextBox = System.Windows.Controls.TextBox;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    ///     Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
    {
        private void btAddTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The list box index is used directly as an index into the DataContext collection.
                // If nothing is selected (index -1) or DataContext is not that collection type,
                // this throws and the outer catch shows the message.
                var curRuleParam = (DataContext as ObservableCollectionEx<NameIRuleParameterProviderExtended>)[listBox.SelectedIndex];
                // Kept because ReloadConfigurationInUI further down can change the list box
                // selection; the no-frame branches use this value to restore it.
                var alteredConfigurationsIndex = listBox.SelectedIndex;

                // The tab selected now is the template for the new one: its settings are cloned in
                // the nogging branches and its index picks the base object in the detail branches.
                var currentTabIndex = tc.SelectedIndex;


                if (curRuleParam.TAG == "Nogging")
                {

                    NoggingSettings newSetting = null;
                    // The clone is taken from CurrentConfiguration when one exists, otherwise from
                    // the frame's manager at the same tab index. Any failure, such as an index
                    // past the end, falls through to the default settings below.
                    try
                    {
                        if (CurrentConfiguration != null)
                            newSetting = ObjectCopier.CloneXML(CurrentConfiguration.NoggingsConfiguration.Noggings[currentTabIndex]);
                        else
                            newSetting = ObjectCopier.CloneXML(WPF.Frame.NoggingManagers.Managers[currentTabIndex].Settings);
                    }
                    catch
                    {
                        // Fallback: fresh settings from NoggingInfo.GetConfig(), given the family
                        // name, type name and UID of the first item of the first existing nogging.
                        // If no nogging or item exists, type stays null and the defaults are kept
                        // unchanged.
                        newSetting = new NoggingSettings(NoggingInfo.GetConfig());
                        SerializedTypeByDepth type = null;
                        if (CurrentConfiguration != null)
                            type = CurrentConfiguration.NoggingsConfiguration.Noggings.FirstOrDefault()?.Block.Block.Definition.Items.FirstOrDefault()?.TypeDefinition;
                        else
                            type = WPF.Frame.NoggingManagers?.Managers?.FirstOrDefault()?.Settings?.Block?.Block?.Definition?.Items?.FirstOrDefault()?.TypeDefinition;
                        if (type != null)
                        {
                            // Only the first item of the new block definition receives the copied
                            // type; any further items keep their defaults.
                            newSetting.Block.Block.Definition.Items[0].TypeDefinition.TypeFamilyName = type.TypeFamilyName;
                            newSetting.Block.Block.Definition.Items[0].TypeDefinition.TypeName = type.TypeName;
                            newSetting.Block.Block.Definition.Items[0].TypeDefinition.TypeUID = type.TypeUID;
                        }
                    }

                    // With a frame loaded, the new settings go both into the frame's
                    // DefaultFrameInfo nogging list and into a new NoggingsManager, so both
                    // collections gain the new tab.
                    if (WPF.Frame != null)
                    {
                        WPF.Frame.DefaultFrameInfo.NoggingsConfiguration.Noggings.Add(newSetting);
                        var newManager = new NoggingsManager(newSetting);
                        WPF.Frame.NoggingManagers.Managers.Add(newManager);
                        // The standard nogging manager is updated from its rule parameters and
                        // refreshed, then raises a change for "insertNoggings_Rule", before its
                        // view models are read into the new tab source.
                        WPF.StandartNoggingsManager.UpdateFromRuleParameters(ProjectDocument);
                        WPF.RefreshStandardNoggingManagers();
                        WPF.StandartNoggingsManager.RaisePropertyChanged("insertNoggings_Rule");
                        // One new collection becomes both the category's provider list and the tab
                        // control's items, so the list box entry and the tabs show the same view
                        // models.
                        var noggingProviders = new ObservableCollectionEx<IRuleParameterExtendedProvider>(WPF.StandartNoggingsManager.ViewModels);
                        curRuleParam.RuleParamProvider = noggingProviders;

                        tc.ItemsSource = noggingProviders;
                        // Tab names are set again for the current structural material type because
                        // the tab control has just been given a new items source.
                        WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());
                        try
                        {
                            // Selects the last tab, which is the one just added. With no items
                            // this computes -1; the catch covers any exception by falling back to
                            // 0.
                            tc.SelectedIndex = (tc.Items).Count - 1;
                        }
                        catch
                        {
                            tc.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        // Without a frame, only CurrentConfiguration is changed. Reselecting it in
                        // the combo box and reloading the UI rebuilds the tabs from the
                        // configuration.
                        CurrentConfiguration.NoggingsConfiguration.Noggings.Add(newSetting);
                        cbConfigs.SelectedItem = CurrentConfiguration;
                        ReloadConfigurationInUI();
                        // Restores the category selection saved before the reload.
                        listBox.SelectedIndex = alteredConfigurationsIndex;
                        try
                        {
                            // The new nogging is last in the configuration list, so its index is
                            // Count - 1; for example, 4 noggings select tab 3.
                            tc.SelectedIndex = CurrentConfiguration.NoggingsConfiguration.Noggings.Count() - 1;
                        }
                        catch
                        {
                            tc.SelectedIndex = 0;
                        }
                    }
                }


                else if (curRuleParam.TAG == "VerticalNogging")
                {
                    NoggingSettings newSetting = null;
                    try
                    {
                        if (CurrentConfiguration != null)
                            newSetting = ObjectCopier.CloneXML(CurrentConfiguration.VerticalNoggingsConfiguration.Noggings[currentTabIndex]);
                        else
                            newSetting = ObjectCopier.CloneXML(WPF.Frame.VerticalNoggingManagers.Managers[currentTabIndex].Settings);
                    }
                    catch
                    {
                        newSetting = new NoggingSettings(NoggingInfo.GetConfig());
                        // Default settings for this branch are marked as vertical nogging studs;
                        // apart from this line, the fallback matches the horizontal case.
                        newSetting.Settings.StudsType = StudType.VerticalNoggingStud;
                        SerializedTypeByDepth type = null;
                        if (CurrentConfiguration != null)
                            type = CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.FirstOrDefault()?.Block.Block.Definition.Items.FirstOrDefault()?.TypeDefinition;
                        else
                            type = WPF.Frame.VerticalNoggingManagers?.Managers?.FirstOrDefault()?.Settings?.Block?.Block?.Definition?.Items?.FirstOrDefault()?.TypeDefinition;
                        if (type != null)
                        {
                            newSetting.Block.Block.Definition.Items[0].TypeDefinition.TypeFamilyName = type.TypeFamilyName;
                            newSetting.Block.Block.Definition.Items[0].TypeDefinition.TypeName = type.TypeName;
                            newSetting.Block.Block.Definition.Items[0].TypeDefinition.TypeUID = type.TypeUID;
                        }
                    }

                    if (WPF.Frame != null)
                    {
                        WPF.Frame.DefaultFrameInfo.VerticalNoggingsConfiguration.Noggings.Add(newSetting);
                        var newManager = new NoggingsManager(newSetting);
                        WPF.Frame.VerticalNoggingManagers.Managers.Add(newManager);
                        WPF.VerticalNoggingsManager.UpdateFromRuleParameters(ProjectDocument);
                        WPF.RefreshVerticalNoggingManagers();

                        WPF.VerticalNoggingsManager.RaisePropertyChanged("insertNoggings_Rule");

                        var noggingProviders = new ObservableCollectionEx<IRuleParameterExtendedProvider>(WPF.VerticalNoggingsManager.ViewModels);
                        // Free vertical nogging view models are appended after the regular ones,
                        // so the tab control lists the regular tabs first and the free ones after
                        // them.
                        noggingProviders.AddRange(WPF.VerticalFreeNoggingsManager.ViewModels);
                        curRuleParam.RuleParamProvider = noggingProviders;

                        tc.ItemsSource = noggingProviders;
                        WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());
                        try
                        {
                            // Count - 2 selects the newly added regular tab when exactly one free
                            // view model follows it. For example, 3 regular + 1 free gives 4 items
                            // and selects index 2.
                            tc.SelectedIndex = (tc.Items).Count - 2;
                        }
                        catch
                        {
                            tc.SelectedIndex = 0;
                        }
                    }

                    else
                    {
                        // No frame: same path as the horizontal case, applied to the vertical
                        // nogging list of CurrentConfiguration.
                        CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.Add(newSetting);
                        cbConfigs.SelectedItem = CurrentConfiguration;
                        ReloadConfigurationInUI();
                        listBox.SelectedIndex = alteredConfigurationsIndex;

                        try
                        {
                            // The new vertical nogging is last in the configuration list, hence
                            // Count - 1.
                            tc.SelectedIndex = CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.Count() - 1;
                        }
                        catch
                        {
                            tc.SelectedIndex = 0;
                        }
                    }
                }
                else if (curRuleParam.TAG == "AdditionalDetails")
                {
                    // This branch has its own catch, so a failure here, for example a tab index
                    // outside AdditionalTabs, is shown without reaching the outer handler.
                    try
                    {
                        // Tab index maps directly to AdditionalTabs here, and the clone is
                        // appended to the same list.
                        var lastDetailVer = ObjectCopier.CloneXML(WPF.DetailsConfiguration.AdditionalDetails.AdditionalTabs[currentTabIndex]);
                        WPF.DetailsConfiguration.AdditionalDetails.AdditionalTabs.Add(lastDetailVer);
                        // The new view model is given rule parameters before it is added to the
                        // manager and to the category's provider list; names are refreshed once it
                        // is in the list.
                        var newVm = new AdditionalDetailsVM(lastDetailVer, "NEW");
                        WPF.AdditionalDetailsManager.CreateRuleParameters(newVm);
                        WPF.AdditionalDetailsManager.ViewModels.Add(newVm);
                        curRuleParam.RuleParamProvider.Add(newVm);

                        WPF.AdditionalDetailsManager.UpdateNames();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

                else if (curRuleParam.TAG == "DetailsOnHorElements")
                {
                    // The selected tab's view model is updated from its rule parameters before
                    // cloning, so the copy is taken after that update.
                    WPF.DetailsOnPlateManager.ViewModels[currentTabIndex].UpdateFromRuleParameters(ProjectDocument);
                    // Tab 0 is the base DetailsOnPlates object and tab n is AdditionalTabs[n - 1].
                    // For example, tab 2 clones AdditionalTabs[1], and tab 0 clones the base
                    // object itself. The clone always goes to the end of the base's
                    // AdditionalTabs.
                    int resIndex = currentTabIndex - 1;
                    var copyObj = resIndex < 0 ? WPF.DetailsConfiguration.DetailsOnPlates : WPF.DetailsConfiguration.DetailsOnPlates.AdditionalTabs[resIndex];

                    var lastDetailVer = ObjectCopier.CloneXML(copyObj);
                    WPF.DetailsConfiguration.DetailsOnPlates.AdditionalTabs.Add(lastDetailVer);
                    var newVm = WPF.DetailsOnPlateManager.CreateVm(lastDetailVer, true, false);
                    WPF.DetailsOnPlateManager.CreateRuleParameters(newVm);
                    WPF.DetailsOnPlateManager.ViewModels.Add(newVm);
                    curRuleParam.RuleParamProvider.Add(newVm);

                    // Names are refreshed with the localized "globalCaptionDetails" caption after
                    // the new view model is added.
                    WPF.DetailsOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("globalCaptionDetails"));
                }

                else if (curRuleParam.TAG == "TConnection")
                {

                    // For T connections, the inner TabControl found first in tc's visual tree
                    // supplies the index passed to the T-join manager. If no inner tab control is
                    // found, nothing is added.
                    var vrTab = this.tc.FindVisualChildren<TabControl>().FirstOrDefault();
                    if (vrTab != null)
                        WPF.TJoinsManager.AddClicked(vrTab.SelectedIndex);
                }
                else if (curRuleParam.TAG == "VConnection" || curRuleParam.TAG == "LConnection")
                {
                    // For V and L connections, the manager comes from the selected tab item. If
                    // that item is not a VmManagerDoubleTab, or no inner tab control exists, the
                    // click does nothing.
                    var jmanager = (tc.SelectedItem as VmManagerDoubleTab)?.VmManager;
                    if (jmanager != null)
                    {
                        var vrTab = this.tc.FindVisualChildren<TabControl>().FirstOrDefault();
                        if (vrTab != null)
                            jmanager.AddClicked(vrTab.SelectedIndex);
                    }
                }
                else if (curRuleParam.TAG == "VerHoleElements")
                {
                    // Same tab-to-object mapping as the plate details: tab 0 is the base
                    // HolesOnPlates object, later tabs are its AdditionalTabs shifted by one.
                    WPF.HolesOnPlateManager.ViewModels[currentTabIndex].UpdateFromRuleParameters(ProjectDocument);
                    int resIndex = currentTabIndex - 1;
                    var copyObj = resIndex < 0 ? WPF.DetailsConfiguration.HolesOnPlates : WPF.DetailsConfiguration.HolesOnPlates.AdditionalTabs[resIndex];

                    var lastDetailVer = ObjectCopier.CloneXML(copyObj);
                    WPF.DetailsConfiguration.HolesOnPlates.AdditionalTabs.Add(lastDetailVer);
                    var newVm = WPF.HolesOnPlateManager.CreateVm(lastDetailVer, false, false);
                    WPF.HolesOnPlateManager.CreateRuleParameters(newVm);
                    WPF.HolesOnPlateManager.ViewModels.Add(newVm);
                    curRuleParam.RuleParamProvider.Add(newVm);

                    // Hole tabs are renamed with the localized "tabVerticalHoles" caption.
                    WPF.HolesOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("tabVerticalHoles"));
                }
                else if (curRuleParam.TAG == "DetailsOnStud")
                {
                    // Same mapping again, over DetailsOnStud and its AdditionalTabs.
                    WPF.DetailsOnStudManager.ViewModels[currentTabIndex].UpdateFromRuleParameters(ProjectDocument);
                    int resIndex = currentTabIndex - 1;
                    var copyObj = resIndex < 0 ? WPF.DetailsConfiguration.DetailsOnStud : WPF.DetailsConfiguration.DetailsOnStud.AdditionalTabs[resIndex];

                    var lastDetailVer = ObjectCopier.CloneXML(copyObj);
                    WPF.DetailsConfiguration.DetailsOnStud.AdditionalTabs.Add(lastDetailVer);
                    var newVm = WPF.DetailsOnStudManager.CreateVm(lastDetailVer);
                    WPF.DetailsOnStudManager.CreateRuleParameters(newVm);
                    WPF.DetailsOnStudManager.ViewModels.Add(newVm);
                    curRuleParam.RuleParamProvider.Add(newVm);

                    WPF.DetailsOnStudManager.UpdateNames();
                }


            }
            catch (Exception ex)
            {
                // Shows the message of any exception from the branches above, other than
                // AdditionalDetails, which handles its own.
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Exceptions from any key action are swallowed, and keys not listed here are left
        /// unhandled.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 is only marked handled, so the key event is not processed further.
                if (e.Key == Key.F1)
                    e.Handled = true;
                else if (e.Key == Key.F9)
                {
                    // The model is updated first, then the depth-by-core read-only flag is
                    // toggled, and the UI is reloaded so the controls show the new state.
                    WPF.UpdateModel(ProjectDocument);
                    GLOBAL_SETTINGS.IS_DEPTH_BY_CORE_READONLY = !GLOBAL_SETTINGS.IS_DEPTH_BY_CORE_READONLY;
                    ReloadConfigurationInUI();
                }
                else if (e.Key == Key.F12)
                {
                    // F12 toggles both the type and the instance tool settings, while F8 toggles
                    // only the instance ones; either view model may be null and is then skipped.
                    WPF.typeToolSettingsVM?.ShowHideSettings();
                    WPF.instanceToolSettingsVM?.ShowHideSettings();
                }
                else if (e.Key == Key.F8)
                {
                    WPF.instanceToolSettingsVM?.ShowHideSettings();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Leaves cellValueChanging false on every path.
        /// </summary>
        private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                cellValueChanging = true;
                cellValueChanging = false;
            }
            catch
            {
                cellValueChanging = false;
            }
        }

        private void dataGrid1_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                // Returns at once while a Framing value is already being applied, so nested
                // edit-ending events do not apply it again.
                if (cellValueChanging) return;
                if (!(e.EditingElement is TextBox box)) return;
                // Only text edits in the column whose header reads "Framing" are applied; every
                // other edit passes through unchanged.
                if (e.Column.Header.ToString() != "Framing") return;
                // The flag stays true while the marks and the grid are updated, so a
                // CellEditEnding raised in the meantime returns at the first check.
                cellValueChanging = true;

                // Every StudMarkParameters entry in MARKS gets the typed text, so one edit changes
                // the Framing value of all stud marks, not just the edited row.
                foreach (var items in MARKS)
                {
                    if (items is StudMarkParameters sm) sm.Framing = box.Text;
                }

                // The same text is written to each stud mark entry in _markConf, so the mark
                // configuration matches MARKS.
                foreach (var info in _markConf.StudsMarkParameters)
                    info.Framing = box.Text;

                (sender as DataGrid)?.Items.Refresh();
                // Cleared on success and again in the catch, so a failure cannot leave later edits
                // blocked.
                cellValueChanging = false;
            }
            catch
            {
                cellValueChanging = false;
            }
        }

        /// <summary>
        /// Delegates to the five-argument overload with the empty types filter from
        /// DefaultFrameInfoWPF and with mark filling switched on.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType, ConfigurationType ct)
        {
            var filter = DefaultFrameInfoWPF.GetEmptyTypesFilter();
            var fillMarks = true;


            BindCurrentConfig(configBase, materialType, filter, fillMarks, ct);
        }
    }
}
