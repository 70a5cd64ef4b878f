/*
 * Keeps named marking configurations as files in a folder built from a parent configuration
 * directory, and wires the tree configuration window's combo box and its Save, Save As, Rename and
 * Delete commands to a MarkingConfigRepository. The constructor builds the path, loads the list,
 * writes a predefined default when the folder is empty, selects the repository's default entry and
 * binds the window. Before anything is persisted, GetSelectedConfigAndSetFilters copies the
 * window-side filter and naming-rule view models back into the selected config's stored rule
 * properties, and lets the visibility settings adjust it last. After a change, Reload rereads the
 * repository, rebinds the combo box and reselects the entry named by DefaultConfigName, using the
 * _refresh flag to keep the selection handler from rebinding while it does so.
 * SaveAndSetDefaultConfig chains a save with PersistDefault and learns of failure through
 * _saveFailed, because the click handlers swallow their exceptions.
 */
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Utilities;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Repository.Common;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.CommonControls.UI.GetValueViews;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Ac.Mui;

using LanmeNo.CommonControls.Filtering.Implementations.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// The configuration manager(Business Object) of the Tree Configuration Manager.
    /// it handles all Tree Configuration Business login such as configuration loading, saving, and deletion. 
    /// It also bind the the tree configuration window using the "MarkingConfigTreeWindowVM" ViewModel that is a wrapper around the persisted configuration
    /// </summary>
    public class MarkingConfigConfigManager : ConfigManagerBase, IConfigManagerVM<MarkingConfigTreeWindowVM>
    {
        private DocumentContainer _docH;
        /// <summary>
        /// Per-category filtering view models, handed unchanged to every MarkingConfigTreeWindowVM
        /// that GetCurentConfigVM builds; this class never changes the dictionary itself.
        /// </summary>
        private Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Element, Parameter, object>> _filteringVmsByCategories;
        /// <summary>
        /// Per-category naming parts offered to the window, passed through to each window view
        /// model in the same way as the filtering dictionary.
        /// </summary>
        private Dictionary<MarkingUiCategory, List<IParamInfo>> _availableNamingPartsByCategories;
        /// <summary>
        /// Filter view model for the sidings side of siding marking on nailers; like the nailers
        /// one below, it is only forwarded to the window view model.
        /// </summary>
        private FilteringBy3ViewModel<Element, Parameter, object> _sidingMarkingOnNailerSidingsFilterVm;
        private FilteringBy3ViewModel<Element, Parameter, object> _sidingMarkingOnNailerNailersFilterVm;
        /// <summary>
        /// Backing field for VisibilitySettings. When it is not null it gets the last word on a
        /// config before saving (ManageConfigBySaw), and it is also given to each window view
        /// model.
        /// </summary>
        private MarkingConfigUISettings _visibilitySettings;
        private MarkingConfigRepository _repository;
        /// <summary>
        /// While false, ComboBox_SelectionChanged skips rebinding the window. Reload sets it to its
        /// refreshForm argument only around its ItemsSource and SelectedItem assignments and puts
        /// it back to true right after, so at all other times it is true.
        /// </summary>
        private bool _refresh = true;
        /// <summary>
        /// btSave_Click clears this and any exception in Save or Save As sets it;
        /// SaveAndSetDefaultConfig reads it after calling btSave_Click, because that handler
        /// catches and only displays errors. btSaveAsA_Click sets it but never clears it.
        /// </summary>
        private bool _saveFailed;

        public MarkingConfigUISettings VisibilitySettings
        {
            get
            {
                return _visibilitySettings;
            }
            set { _visibilitySettings = value; }
        }

        /// <summary>
        /// Fields are assigned first because the selection changes later in this constructor
        /// already reach ComboBox_SelectionChanged, which builds a window view model from them.
        /// </summary>
        public MarkingConfigConfigManager(
            TreeConfigMainWindow form,
            DocumentContainer docH,
            MarkingConfigUISettings visibilitySettings,
            string parentConfigDirectory,
            Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Element, Parameter, object>> filteringVmsByCategories,
            Dictionary<MarkingUiCategory, List<IParamInfo>> availableNamingPartsByCategories,
            FilteringBy3ViewModel<Element, Parameter, object> sidingMarkingOnNailerSidingsFilterVm,
            FilteringBy3ViewModel<Element, Parameter, object> sidingMarkingOnNailerNailersFilterVm) : base(docH.Doc, form)
        {
            _docH = docH;
            _filteringVmsByCategories = filteringVmsByCategories;
            _availableNamingPartsByCategories = availableNamingPartsByCategories;
            _sidingMarkingOnNailerSidingsFilterVm = sidingMarkingOnNailerSidingsFilterVm;
            _sidingMarkingOnNailerNailersFilterVm = sidingMarkingOnNailerNailersFilterVm;
            this.VisibilitySettings = visibilitySettings;


            // The repository and every Persist, Get and DeleteFile call in this class work against
            // this one folder.
            this.PathToConfigs = MarkingConfigVM.GetPath(parentConfigDirectory);
            _repository = new MarkingConfigRepository(this.PathToConfigs);

            var list = _repository.GetConfigBaseInfo(false);

            // Seeds the name that Reload later tries to reselect after every save, rename or
            // delete.
            this.DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
            this.CbConfigs = Window.cbConfigsA;

            // Handlers are attached before ItemsSource and SelectedItem are assigned below, so
            // those assignments already run through ComboBox_SelectionChanged with _refresh true.
            Window.TreeConfigSaveAsMenuItem.Click += new RoutedEventHandler(btSaveAsA_Click);
            Window.TreeConfigDeleteMenuItem.Click += new RoutedEventHandler(btDelete_Click);
            Window.TreeConfigRenameMenuItem.Click += new RoutedEventHandler(btRename_Click);
            Window.btSaveA.Click += new RoutedEventHandler(btSave_Click);
            this.CbConfigs.SelectionChanged += ComboBox_SelectionChanged;

            DeserializedObjectFromFile<MarkingConfigVM> defaultConfig;

            //create a deafult config if no config exists
            if (!_repository.Configurations.Any())
            {
                // With no configurations on disk, a predefined "Default Configuration" is written
                // to the folder and also appended to the list in memory, since the list was read
                // before the file existed. Its IsPedefinedConfig flag later makes RefreshControls
                // disable Delete.
                var DeafultConfig = new MarkingConfigVM();
                DeafultConfig.IsPedefinedConfig = true;
                DeafultConfig.ConfigurationName = "Default Configuration";
                DeafultConfig.Persist("Default Configuration", this.PathToConfigs);
                list.Add(DeafultConfig);
            }

            // Entries are shown by their ConfigurationName; Reload and the rename conflict check
            // also go by that name.
            CbConfigs.ItemsSource = list;
            CbConfigs.DisplayMemberPath = "ConfigurationName";

            // The repository's default entry is selected only when both the wrapper and its Item
            // are present; otherwise the selection is left as it is.
            defaultConfig = _repository.GetDefaultConfig();
            if (defaultConfig != null && defaultConfig.Item != null)
            {
                CbConfigs.SelectedItem = defaultConfig.Item;
            }

            //if selection changed does not fire, then link it manually with the view model
            if (this.CbConfigs.Items != null && this.CbConfigs.Items.Count == 1)
            {
                // With several entries and no default found, nothing is selected here, and
                // GetCurentConfig then hands out a new empty config.
                this.CbConfigs.SelectedIndex = 0;
            }

            // Binds the window to whatever ended up selected and sets the Delete item's enabled
            // state, even if the selection handler has already bound it.
            RefreshControls();
        }

        /// <summary>
        /// the Save As button click event business code. Basically, we want to persist a new configuration based on the selected one from the UI screen.
        /// The user will be asked to enter the new configuration name.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = null;

                // Pulls the current window state into the selected config first, so the copy saved
                // under the new name holds the user's unsaved edits. With no selection the command
                // does nothing.
                var SelectedConfig = GetSelectedConfigAndSetFilters();
                if (SelectedConfig != null)
                {
                    GetValue Dialog = new GetValue(false);

                    Dialog.Title = Window.TreeConfigSaveAsMenuItem.Content.ToString();
                    Dialog.labelValue.Content = Localization.GetString("messageEnterConfigurationName");

                    // The placeholder and default names are not offered as the starting text;
                    // "Marking Configuration" is suggested instead, so the default is not
                    // overwritten by accident.
                    if (SelectedConfig.ConfigurationName != "-- Select Configuration --" &&
                        SelectedConfig.ConfigurationName != "Default Configuration" &&
                        SelectedConfig.ConfigurationName != "DefaultConfiguration")
                    {
                        Dialog.tbValue.Text = SelectedConfig.ConfigurationName;
                    }
                    else
                    {
                        Dialog.tbValue.Text = "Marking Configuration";
                    }
                    Dialog.Owner = this.Window;
                    Dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;


                    bool? result = Dialog.ShowDialog();

                    if (result.HasValue && result.Value)
                    {
                        name = Dialog.tbValue.Text;

                        const bool throwIfInvalidNameEntered = true;
                        // The throw flag is set for validation, so any exception from it lands in
                        // the catch below, which marks the save as failed and shows the message.
                        // The three reserved names are turned away silently, and the dialog simply
                        // closes.
                        if (name.IsFileNameValid(throwIfInvalidNameEntered) && name != "-- Select Configuration --" && name != "Default Configuration" && name != "DefaultConfiguration")
                        {
                            // First writes the selected config's contents under the new name; the
                            // object in the combo box keeps its old name and identity.
                            SelectedConfig.Persist(name, this.PathToConfigs);

                            // Reads back the file just written and gives it the new name, a fresh
                            // GUID and a cleared predefined flag, so a copy of the default can be
                            // deleted and does not share the source's GUID. It is then persisted a
                            // second time, with the same empty name argument btSave_Click uses.
                            var config = MarkingConfigVM.Get(name, this.PathToConfigs);
                            if (config != null)
                            {
                                config.ConfigurationName = name;
                                config.GUID = (Guid.NewGuid().ToString());
                                config.IsPedefinedConfig = false;
                                config.Persist("", this.PathToConfigs);
                            }
                            // Reload selects by this name, so the new copy becomes the selected
                            // entry.
                            this.DefaultConfigName = name;
                            Reload();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                _saveFailed = true;
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// the Delete button click event business code. the selected configuration is deleted from the hard drive file system
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var SelectedConfig = (CbConfigs.SelectedItem as MarkingConfigVM);
                if (SelectedConfig != null)
                {
                    // DeleteFile goes by configuration name. This handler does not check
                    // IsPedefinedConfig itself; RefreshControls only disables the menu item for
                    // predefined entries. Errors are swallowed with no message.
                    this.DeleteFile(SelectedConfig.ConfigurationName);
                    // If DefaultConfigName still names the deleted entry, Reload does not find it
                    // and falls back to the first item.
                    this.Reload();
                }
            }
            catch
            {

            }
        }

        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            // Syncs the window edits into the config first, so the renamed file holds the current
            // state. Nothing in this method catches exceptions thrown before the Persist call
            // below.
            var SelectedConfig = GetSelectedConfigAndSetFilters();
            if (SelectedConfig != null)
            {
                string name = null;

                GetValue Dialog = new GetValue(false);

                Dialog.Title = Window.TreeConfigRenameMenuItem.Content.ToString();
                Dialog.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                Dialog.tbValue.Text = SelectedConfig.ConfigurationName;

                Dialog.Owner = this.Window;
                Dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;


                bool? result = Dialog.ShowDialog();

                if (result.HasValue && result.Value)
                {
                    name = Dialog.tbValue.Text;

                    const bool throwIfInvalidNameEntered = true;
                    // Only the placeholder name is refused here; unlike Save As, a rename to
                    // "Default Configuration" is accepted.
                    if (name.IsFileNameValid(throwIfInvalidNameEntered) && name != "-- Select Configuration --")
                    {
                        var oldName = SelectedConfig.ConfigurationName;
                        // The comparison ignores case: renaming "Walls" to "walls" counts as the
                        // same name, so the existence check and the deletion of the old file are
                        // both skipped.
                        bool sameName = string.Equals(oldName, name, StringComparison.OrdinalIgnoreCase);
                        if (!sameName && MarkingConfigVM.Get(name, this.PathToConfigs) != null)
                        {
                            System.Windows.MessageBox.Show("A configuration with this name already exists.");
                            return;
                        }
                        // The name is changed before persisting and put back if persisting throws,
                        // so the object in the list keeps matching what is on disk.
                        SelectedConfig.ConfigurationName = name;
                        try
                        {
                            SelectedConfig.Persist("", this.PathToConfigs);
                        }
                        catch (Exception ex)
                        {
                            SelectedConfig.ConfigurationName = oldName;
                            System.Windows.MessageBox.Show(ex.Message);
                            return;
                        }
                        // The old file is removed only after the new one was written, so a failed
                        // rename leaves the original file in place.
                        if (!sameName)
                        {
                            this.DeleteFile(oldName);
                        }
                        this.DefaultConfigName = name;
                        // Passing false reloads and reselects the renamed entry without the
                        // selection handler rebinding the window and without calling
                        // RefreshControls; the window stays bound to the same config object.
                        Reload(false);
                    }
                }
            }
        }

        /// <summary>
        /// the Save button click event business code. The user will be ask to enter a new configuration name if it is a new configuration which is it hard persisted yet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            _saveFailed = false;
            try
            {
                var SelectedConfig = GetSelectedConfigAndSetFilters();
                if (SelectedConfig != null)
                {
                    // The placeholder name marks a config that was never saved under a real name,
                    // so the user is sent through Save As to choose one.
                    if (SelectedConfig.ConfigurationName != "-- Select Configuration --")
                    {
                        SelectedConfig.Persist("", this.PathToConfigs);
                    }
                    else
                    {
                        // Save As runs GetSelectedConfigAndSetFilters again and sets _saveFailed
                        // itself if it throws.
                        btSaveAsA_Click(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                _saveFailed = true;
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private MarkingConfigVM GetSelectedConfigAndSetFilters()
        {
            // Returns null when nothing is selected or the item is not a MarkingConfigVM; callers
            // then do nothing.
            var currentConfig = CbConfigs.SelectedItem as MarkingConfigVM;
            if (currentConfig == null)
            {
                return null;
            }
            // Each of the four filter view models is turned into stored FilteringRules; a null
            // view model becomes an empty FilteringRules, not null.
            currentConfig.FilterRules = ConverToFilerRulesByViewModel(currentConfig.FilteringVM);
            currentConfig.FilterPartsRules = ConverToFilerRulesByViewModel(currentConfig.FilteringPartsVM);
            currentConfig.FilterDetailsRules = ConverToFilerRulesByViewModel(currentConfig.FilteringDetailsVM);
            currentConfig.FilterCltPanelsRules = ConverToFilerRulesByViewModel(currentConfig.FilteringCltPanelsVm);

            // Each stored naming rule is rebuilt from its view model, with the current rule passed
            // in as well. The ?. only guards reading the view model; the rule groups themselves
            // are assigned through directly, so they must be present. Frame marking has four
            // rules.
            currentConfig.FrameMarkingRules.FrameNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.FrameMarkingRules?.FrameNamingRuleVM, currentConfig.FrameMarkingRules.FrameNamingRule);
            currentConfig.FrameMarkingRules.MarkNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.FrameMarkingRules?.MarkNamingRuleVM, currentConfig.FrameMarkingRules.MarkNamingRule);
            currentConfig.FrameMarkingRules.ComponentNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.FrameMarkingRules?.ComponentNamingRuleVM, currentConfig.FrameMarkingRules.ComponentNamingRule);
            currentConfig.FrameMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.FrameMarkingRules?.MaterialNamingRuleVM, currentConfig.FrameMarkingRules.MaterialNamingRule);

            // Plates, studs and siding each carry the same six rules; CLT panels have five (no
            // position mark) and wooden details have three.
            currentConfig.PlatesMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.PlatesMarkingRules?.MarkLabelNamingRuleVM, currentConfig.PlatesMarkingRules.MarkLabelNamingRule);
            currentConfig.PlatesMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.PlatesMarkingRules?.MaterialNamingRuleVM, currentConfig.PlatesMarkingRules.MaterialNamingRule);
            currentConfig.PlatesMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.PlatesMarkingRules?.MemberTypeIdNamingRuleVM, currentConfig.PlatesMarkingRules.MemberTypeIdNamingRule);
            currentConfig.PlatesMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.PlatesMarkingRules?.MemberTypeNamingRuleVM, currentConfig.PlatesMarkingRules.MemberTypeNamingRule);
            currentConfig.PlatesMarkingRules.MemberMaterialSpeciesNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.PlatesMarkingRules?.MemberMaterialSpeciesNamingRuleVM, currentConfig.PlatesMarkingRules.MemberMaterialSpeciesNamingRule);
            currentConfig.PlatesMarkingRules.PositionMarkNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.PlatesMarkingRules?.PositionMarkNamingRuleVM, currentConfig.PlatesMarkingRules.PositionMarkNamingRule);

            currentConfig.StudsMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.StudsMarkingRules?.MarkLabelNamingRuleVM, currentConfig.StudsMarkingRules.MarkLabelNamingRule);
            currentConfig.StudsMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.StudsMarkingRules?.MaterialNamingRuleVM, currentConfig.StudsMarkingRules.MaterialNamingRule);
            currentConfig.StudsMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.StudsMarkingRules?.MemberTypeIdNamingRuleVM, currentConfig.StudsMarkingRules.MemberTypeIdNamingRule);
            currentConfig.StudsMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.StudsMarkingRules?.MemberTypeNamingRuleVM, currentConfig.StudsMarkingRules.MemberTypeNamingRule);
            currentConfig.StudsMarkingRules.MemberMaterialSpeciesNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.StudsMarkingRules?.MemberMaterialSpeciesNamingRuleVM, currentConfig.StudsMarkingRules.MemberMaterialSpeciesNamingRule);
            currentConfig.StudsMarkingRules.PositionMarkNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.StudsMarkingRules?.PositionMarkNamingRuleVM, currentConfig.StudsMarkingRules.PositionMarkNamingRule);

            currentConfig.SidingMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.SidingMarkingRules?.MarkLabelNamingRuleVM, currentConfig.SidingMarkingRules.MarkLabelNamingRule);
            currentConfig.SidingMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.SidingMarkingRules?.MaterialNamingRuleVM, currentConfig.SidingMarkingRules.MaterialNamingRule);
            currentConfig.SidingMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.SidingMarkingRules?.MemberTypeIdNamingRuleVM, currentConfig.SidingMarkingRules.MemberTypeIdNamingRule);
            currentConfig.SidingMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.SidingMarkingRules?.MemberTypeNamingRuleVM, currentConfig.SidingMarkingRules.MemberTypeNamingRule);
            currentConfig.SidingMarkingRules.MemberMaterialSpeciesNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.SidingMarkingRules?.MemberMaterialSpeciesNamingRuleVM, currentConfig.SidingMarkingRules.MemberMaterialSpeciesNamingRule);
            currentConfig.SidingMarkingRules.PositionMarkNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.SidingMarkingRules?.PositionMarkNamingRuleVM, currentConfig.SidingMarkingRules.PositionMarkNamingRule);

            currentConfig.CltPanelsMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.CltPanelsMarkingRules?.MarkLabelNamingRuleVM, currentConfig.CltPanelsMarkingRules.MarkLabelNamingRule);
            currentConfig.CltPanelsMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.CltPanelsMarkingRules?.MaterialNamingRuleVM, currentConfig.CltPanelsMarkingRules.MaterialNamingRule);
            currentConfig.CltPanelsMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.CltPanelsMarkingRules?.MemberTypeIdNamingRuleVM, currentConfig.CltPanelsMarkingRules.MemberTypeIdNamingRule);
            currentConfig.CltPanelsMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.CltPanelsMarkingRules?.MemberTypeNamingRuleVM, currentConfig.CltPanelsMarkingRules.MemberTypeNamingRule);
            currentConfig.CltPanelsMarkingRules.MemberMaterialSpeciesNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.CltPanelsMarkingRules?.MemberMaterialSpeciesNamingRuleVM, currentConfig.CltPanelsMarkingRules.MemberMaterialSpeciesNamingRule);

            currentConfig.WoodenDetailsMarkingRules.MaterialNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.WoodenDetailsMarkingRules?.MaterialNamingRuleVM, currentConfig.WoodenDetailsMarkingRules.MaterialNamingRule);
            currentConfig.WoodenDetailsMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.WoodenDetailsMarkingRules?.MemberTypeIdNamingRuleVM, currentConfig.WoodenDetailsMarkingRules.MemberTypeIdNamingRule);
            currentConfig.WoodenDetailsMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.FillNamingPartsFromSelectedVm(currentConfig?.WoodenDetailsMarkingRules?.MemberTypeNamingRuleVM, currentConfig.WoodenDetailsMarkingRules.MemberTypeNamingRule);

            if (this.VisibilitySettings != null)
            {
                // The return value replaces currentConfig, so callers persist whatever the
                // visibility settings hand back.
                currentConfig = this.VisibilitySettings.ManageConfigBySaw(currentConfig);
            }
            return currentConfig;
        }

        private FilteringRules ConverToFilerRulesByViewModel(FilteringBy3ViewModel<Element, Parameter, object> filteringVm)
        {
            // Slots 0, 1 and 2 take Filter1, Filter2 and Filter3 in that order, so Filters must
            // already hold at least three entries.
            var result = new FilteringRules();
            if (filteringVm != null)
            {
                result.Filters[0] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filteringVm.Filter1);
                result.Filters[1] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filteringVm.Filter2);
                result.Filters[2] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filteringVm.Filter3);
            }
            return result;
        }

        public void Reload(bool refreshForm = true)
        {
            try
            {
                // Rereads the folder, so files written or deleted by the handlers show up in the
                // list.
                _repository.ReLoad();
                var list = _repository.GetConfigBaseInfo(false);

                // Unlike the constructor, this fallback default lives only in memory and is not
                // written to disk.
                if (_repository.Configurations.Count() == 0)
                {
                    var DeafultConfig = new MarkingConfigVM();
                    DeafultConfig.IsPedefinedConfig = true;
                    DeafultConfig.ConfigurationName = "Default Configuration";
                    list.Add(DeafultConfig);

                }
                // ItemsSource is replaced while _refresh holds refreshForm, so Reload(false) keeps
                // a resulting selection change from rebinding the window.
                _refresh = refreshForm;

                CbConfigs.ItemsSource = list;
                _refresh = true;
                CbConfigs.DisplayMemberPath = "ConfigurationName";

                try
                {
                    if (!String.IsNullOrWhiteSpace(this.DefaultConfigName))
                    {
                        // The match is exact and case-sensitive. For example, after a rename to
                        // "Walls", DefaultConfigName is "Walls" and that entry is selected; if no
                        // entry matches, the first one is taken.
                        var config = list.Find(x => x.ConfigurationName == this.DefaultConfigName);
                        if (config != null)
                        {
                            _refresh = refreshForm;
                            CbConfigs.SelectedItem = config;
                            _refresh = true;
                        }
                        else
                        {
                            if (CbConfigs.Items.Count > 0)
                            {
                                CbConfigs.SelectedIndex = 0;
                            }
                        }
                    }
                }
                catch
                {

                }

                // A full refresh rebinds the window once at the end, even if the selection handler
                // already did.
                if (refreshForm)
                {
                    RefreshControls();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Updating the updated configuration from the business logic into the GUI Tree Window. use this method after user configurations change.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                // Each call builds a new window view model around the selected config.
                Window.BindCurrentConfig(this.GetCurentConfigVM());

                var SelectedConfig = CbConfigs.SelectedItem as MarkingConfigVM;
                // Predefined configurations cannot be deleted from the menu; any other selection,
                // or none, leaves Delete enabled.
                if (SelectedConfig != null && SelectedConfig.IsPedefinedConfig)
                {
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                }
                else
                {
                    Window.TreeConfigDeleteMenuItem.IsEnabled = true;
                }

            }
            catch
            {

            }
        }
        /// <summary>
        /// Get the current selected configuration in the GUI Tree. if nothing is selected in the GUI Tree (-- Select Configuration --), then it will return a new and empty configuration.
        /// </summary>
        /// <returns></returns>
        public MarkingConfigVM GetCurentConfig()
        {
            try
            {
                // Returns the list's own object, so changes to it stay on that combo box item
                // until Reload replaces the list. Without a selection, a new empty config that is
                // not in the list is returned on each call.
                var SelectedConfig = CbConfigs.SelectedItem as MarkingConfigVM;
                if (SelectedConfig != null)
                {
                    return SelectedConfig;
                }
            }
            catch
            {
            }
            return (new MarkingConfigVM());
        }


        private void ComboBox_SelectionChanged(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // Skipped only while Reload runs with refreshForm false. RefreshControls binds a
                // second time and also updates the Delete item.
                if (_refresh)
                {
                    Window.BindCurrentConfig(this.GetCurentConfigVM());
                    RefreshControls();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The currently selected configuration in the UI Tree will be set as the default configuration
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                // With nothing selected, the name of a new empty config is written as the default.
                // Any error is swallowed.
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch
            {

            }
        }

        public MarkingConfigTreeWindowVM GetCurentConfigVM()
        {
            // Combines the current config with the shared per-category dictionaries and filter
            // view models, which are never copied.
            return new MarkingConfigTreeWindowVM(GetCurentConfig(), VisibilitySettings, _filteringVmsByCategories, _availableNamingPartsByCategories, _sidingMarkingOnNailerSidingsFilterVm, _sidingMarkingOnNailerNailersFilterVm);
        }


        public bool SaveAndSetDefaultConfig()
        {
            try
            {
                // Null sender and arguments are passed on to Save As when the config has never
                // been named. A cancelled dialog or a refused name does not set _saveFailed, so
                // the method still returns true and stores the current selection as the default.
                btSave_Click(null, null);
                if (_saveFailed)
                {
                    return false;
                }
                PersistDefault();
            }
            catch
            { }
            return true;
        }
    }
}
