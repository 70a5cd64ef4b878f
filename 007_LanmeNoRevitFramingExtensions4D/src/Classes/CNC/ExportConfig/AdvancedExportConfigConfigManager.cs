/*
 * Manages the saved advanced export configurations for a tree configuration window. It loads them
 * from a repository in a configurations directory, lists them in a combo box and wires the
 * window's Save, Save As, Rename and Delete commands. Before any save, the filter view models of
 * the selected configuration are converted back into persisted rule objects. A selection change
 * rebuilds the tree-window view model, moves the event handlers to it and rebinds the window,
 * unless the _refresh flag suppresses this during a reload. SaveAndSetDefaultConfig chains a save
 * with recording the selection as the repository default.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanmeNo.Repository.Common;
using LanmeNo.Utilities;
using LanmeNo.CommonControls.UI.GetValueViews;
using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
using LanmeNo.Repository.Configuration;
using LanmeNo.Common.Filtering.Model;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.CollectionExtensions;
using Ac.Mui;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class AdvancedExportConfigConfigManager : ConfigManagerBase, IConfigManagerVM<AdvancedConfigTreeWindowVM>
    {
        #region Constructor

        /// <summary>
        /// The steps must run in this order: the repository needs PathToConfigs, and the handlers
        /// are attached before ItemsSource and SelectedItem are set, so the first selection already
        /// runs ComboBox_SelectionChanged while _refresh is true.
        /// </summary>
        public AdvancedExportConfigConfigManager(TreeConfigMainWindow form,
                                                 DocumentContainer docH,
                                                 string configurationsDirectory,
                                                 AdvancedExportSettingsFiltersVms advancedExportSettingsFiltersVms,
                                                 AdvancedExportSettingsVisibility advancedExportSettingsVisibilitySettings) : base(docH.Doc, form)
        {
            _docH = docH;

            _advancedExportSettingsFiltersVms = advancedExportSettingsFiltersVms;
            _advancedExportSettingsVisibilitySettings = advancedExportSettingsVisibilitySettings;

            PathToConfigs = AdvancedConfigVM.GetPath(configurationsDirectory);

            _repository = new AdvancedConfigRepository(PathToConfigs);

            // bases is the list the combo box shows, and entries are appended to it directly
            // below.
            var bases = _repository.GetConfigBaseInfo();

            DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
            CbConfigs = Window.cbConfigsA;
            Window.TreeConfigSaveAsMenuItem.Click += btSaveAsA_Click;
            Window.TreeConfigDeleteMenuItem.Click += btDelete_Click;
            Window.TreeConfigRenameMenuItem.Click += btRename_Click;
            Window.btSaveA.Click += btSave_Click;
            CbConfigs.SelectionChanged += ComboBox_SelectionChanged;

            // With an empty directory, an entry named "-- Select Configuration --" is created and
            // persisted under "SelectConfiguration" so the combo box has one item; Reload adds the
            // same entry but does not persist it.
            if (_repository.Configurations.Count() == 0)
            {
                AdvancedConfigVM defaultVm = new AdvancedConfigVM();
                defaultVm.ConfigurationName = "-- Select Configuration --";
                defaultVm.Persist("SelectConfiguration", PathToConfigs);
                bases.Add(defaultVm);
            }

            foreach (var b in bases)
            {
                _advancedExportSettingsVisibilitySettings.ManageConfigurationItems(b);
            }

            CbConfigs.ItemsSource = bases;
            CbConfigs.DisplayMemberPath = "ConfigurationName";

            // Selection preference: the repository's stored default, else the only item when
            // exactly one exists; with several items and no default, nothing is selected.
            var defaultConf = _repository.GetDefaultConfig();
            if (defaultConf != null && defaultConf.Item != null)
            {
                CbConfigs.SelectedItem = defaultConf.Item;
            }
            else
            {
                if (CbConfigs.Items != null && CbConfigs.Items.Count == 1)
                {
                    CbConfigs.SelectedIndex = 0;
                }
            }

            // With no selection, GetCurentConfig yields a new empty AdvancedConfigVM, so the
            // window is still bound to something.
            RefreshControls();
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Deletes the selected configuration's file by name and reloads; any exception is
        /// swallowed, and if DeleteFile throws, Reload is skipped and the list stays as it was.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AdvancedConfigVM conf = CbConfigs.SelectedItem as AdvancedConfigVM;
                if (conf != null)
                {
                    DeleteFile(conf.ConfigurationName);
                    // DefaultConfigName is unchanged, so if it named the deleted configuration,
                    // Reload cannot find it and falls back to the first item.
                    Reload();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Prompts for a name, prefilled with the current name, or "Advanced Configuration" for the
        /// "-- Select Configuration --" entry. It writes the current settings under that name,
        /// reads the written copy back and persists it again with a new GUID and IsPedefinedConfig
        /// false, so RefreshControls later enables Delete for it.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string confName = null;

                AdvancedConfigVM toSave = GetSelectedConfigAndSetFilters();

                if (toSave != null)
                {
                    GetValue getValue = new GetValue(false);
                    getValue.Title = Window.TreeConfigSaveAsMenuItem.Content.ToString();
                    getValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");

                    if (toSave.ConfigurationName != "-- Select Configuration --")
                    {
                        getValue.tbValue.Text = toSave.ConfigurationName;
                    }
                    else
                    {
                        getValue.tbValue.Text = "Advanced Configuration";
                    }

                    getValue.Owner = Window;
                    getValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    bool? dialogResult = getValue.ShowDialog();

                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        confName = getValue.tbValue.Text;

                        // An invalid file name or the reserved entry name ends the command without
                        // saving and without any message.
                        if (FileNameUtils.IsFileNameValid(confName, true) && confName != "-- Select Configuration --")
                        {
                            toSave.Persist(confName, PathToConfigs);

                            var saved = AdvancedConfigVM.Get(confName, PathToConfigs);
                            if (saved != null)
                            {
                                saved.ConfigurationName = confName;
                                saved.GUID = System.Guid.NewGuid().ToString();
                                saved.IsPedefinedConfig = false;
                                saved.Persist("", PathToConfigs);
                            }

                            // Setting DefaultConfigName before Reload makes the newly saved
                            // configuration the selection once the list is rebuilt.
                            DefaultConfigName = confName;
                            Reload();
                        }
                    }
                }
            }
            catch
            {
                // Only btSave_Click clears _saveFailed, so a failure here stays recorded until the
                // next Save.
                _saveFailed = true;
            }
        }

        /// <summary>
        /// The configuration is written under the new name before the old file is deleted, so a
        /// failed write keeps the old file and restores the in-memory name. Unlike the other
        /// commands, nothing here catches exceptions thrown outside that write.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            AdvancedConfigVM toBeDeleted = GetSelectedConfigAndSetFilters();

            if (toBeDeleted != null)
            {
                string confName = null;

                GetValue getValue = new GetValue(false);
                getValue.Title = Window.TreeConfigRenameMenuItem.Content.ToString();
                getValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                getValue.tbValue.Text = toBeDeleted.ConfigurationName;
                getValue.Owner = Window;
                getValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                bool? dialogResult = getValue.ShowDialog();

                if (dialogResult.HasValue && dialogResult.Value)
                {
                    confName = getValue.tbValue.Text;

                    if (FileNameUtils.IsFileNameValid(confName, true) && confName != "-- Select Configuration --")
                    {
                        string oldName = toBeDeleted.ConfigurationName;
                        try
                        {
                            toBeDeleted.ConfigurationName = confName;
                            toBeDeleted.Persist("", PathToConfigs);
                        }
                        catch
                        {
                            toBeDeleted.ConfigurationName = oldName;
                            return;
                        }
                        // Deletion is skipped when the names differ only in case, e.g. "Wall"
                        // renamed to "wall".
                        if (!string.Equals(oldName, confName, StringComparison.OrdinalIgnoreCase))
                        {
                            DeleteFile(oldName);
                        }
                        DefaultConfigName = confName;
                        // Reload(false) keeps _refresh false while the list and selection are
                        // reset, so the current view model and its handlers stay in place, and
                        // RefreshControls is not called.
                        Reload(false);
                    }
                }
            }
        }

        /// <summary>
        /// Clears _saveFailed, then persists the selected configuration in place. The "-- Select
        /// Configuration --" entry is routed to Save As so that the user must first give it a name.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            _saveFailed = false;
            try
            {
                AdvancedConfigVM toSave = GetSelectedConfigAndSetFilters();

                if (toSave != null)
                {
                    if (toSave.ConfigurationName != "-- Select Configuration --")
                    {
                        toSave.Persist("", PathToConfigs);
                    }
                    else
                    {
                        btSaveAsA_Click(sender, e);
                    }
                }
            }
            catch
            {
                _saveFailed = true;
            }
        }

        /// <summary>
        /// Copies the UI's current state into the selected configuration before it is persisted:
        /// filter view models become rule objects, user-attribute view models are converted back
        /// and the nesting settings are rebuilt. Each section is guarded separately because any of
        /// them may be absent. Returns null when nothing is selected.
        /// </summary>
        private AdvancedConfigVM GetSelectedConfigAndSetFilters()
        {
            AdvancedConfigVM conf = CbConfigs.SelectedItem as AdvancedConfigVM;

            if (conf?.SidingNailingSettings != null)
            {
                foreach (var item in conf.SidingNailingSettings)
                {
                    item.FilterRules = CollectCurrentFiltersFromVm(item.FilterRules, item.FilteringVM);
                }
            }

            if (conf?.MainFrameConfig?.Filters != null)
            {
                conf.MainFrameConfig.Filters.RotatedPlatesNailingFilterRules =
                    CollectCurrentFiltersFromVm(conf.MainFrameConfig.Filters.RotatedPlatesNailingFilterRules,
                                                conf.MainFrameConfig.Filters.RotatedPlatesNailingFiltersVm);
            }

            if (conf?.MainFrameConfig?.Filters != null)
            {
                conf.MainFrameConfig.Filters.RotatedPlatesStudsNailingFilterRules =
                    CollectCurrentFiltersFromVm(conf.MainFrameConfig.Filters.RotatedPlatesStudsNailingFilterRules,
                                                conf.MainFrameConfig.Filters.RotatedPlatesStudsNailingFiltersVm);
            }

            if (conf?.MainFrameConfig?.BottomPlatesNailingSettings?.StudsFilter != null)
            {
                conf.MainFrameConfig.BottomPlatesNailingSettings.StudsFilter.FilterRules =
                    CollectCurrentFiltersFromVm(conf.MainFrameConfig.BottomPlatesNailingSettings.StudsFilter.FilterRules,
                                                conf.MainFrameConfig.BottomPlatesNailingSettings.StudsFilter.FilterRulesVm);
            }

            if (conf?.MainFrameConfig?.TopPlatesNailingSettings?.StudsFilter != null)
            {
                conf.MainFrameConfig.TopPlatesNailingSettings.StudsFilter.FilterRules =
                    CollectCurrentFiltersFromVm(conf.MainFrameConfig.TopPlatesNailingSettings.StudsFilter.FilterRules,
                                                conf.MainFrameConfig.TopPlatesNailingSettings.StudsFilter.FilterRulesVm);
            }

            if (conf?.SecondaryFramingConfig != null &&
                conf.SecondaryFramingConfig.Configurations.IsNotEmpty())
            {
                foreach (var item in conf.SecondaryFramingConfig.Configurations)
                {
                    item.FrameFilter.FilterRules = CollectCurrentFiltersFromVm(item.FrameFilter.FilterRules, item.FrameFilter.FilterRulesVm);
                    item.StudsFilter.FilterRules = CollectCurrentFiltersFromVm(item.StudsFilter.FilterRules, item.StudsFilter.FilterRulesVm);
                }
            }

            conf?.UserAttributesByText?.ConvertViewModelsBack();

            if (conf?.SheathingNestingConfigVm != null)
            {
                conf.SheathingNestingConfigSettings = conf.SheathingNestingConfigVm.GetNestingConfig();
            }

            return conf;
        }

        /// <summary>
        /// Returns null when there is no view model, so the caller's rule property is set to null.
        /// Otherwise it returns the rules converted from the view model's current state.
        /// </summary>
        private FilteringRules CollectCurrentFiltersFromVm(FilteringRules filterRules, FilteringBy3ViewModel<Element, Parameter, object> filteringVm)
        {
            if (filteringVm == null)
            {
                return null;
            }
            if (filterRules == null)
            {
                filterRules = new FilteringRules();
            }

            filterRules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filteringVm);

            return filterRules;
        }

        /// <summary>
        /// Rereads the repository, rebuilds the combo box list and reselects DefaultConfigName by
        /// exact, case-sensitive name. With refreshForm false, both assignments run with _refresh
        /// false, and _refresh is set back to true after each so later user selections are handled.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {
            try
            {
                _repository.ReLoad();
                var bases = _repository.GetConfigBaseInfo();

                // Here the entry is only added to the list, not persisted as in the constructor.
                if (_repository.Configurations.Count() == 0)
                {
                    AdvancedConfigVM defaultVm = new AdvancedConfigVM();
                    defaultVm.ConfigurationName = "-- Select Configuration --";
                    bases.Add(defaultVm);
                }

                _refresh = refreshForm;

                CbConfigs.ItemsSource = bases;

                _refresh = true;

                CbConfigs.DisplayMemberPath = "ConfigurationName";

                try
                {
                    if (!string.IsNullOrWhiteSpace(DefaultConfigName))
                    {
                        var current = bases.Find(x => x.ConfigurationName == DefaultConfigName);
               
                        if (current != null)
                        {
                            _refresh = refreshForm;

                            CbConfigs.SelectedItem = current;

                            _refresh = true;
                        }
                        else if (CbConfigs.Items.Count > 0)
                        {
                            CbConfigs.SelectedIndex = 0;
                        }
                    }
                }
                catch
                {
                }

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
        /// Binds a freshly built view model for the current selection and disables Delete for
        /// predefined configurations. Unlike ComboBox_SelectionChanged, it leaves _currentConfigVm
        /// and its handlers untouched. Errors are swallowed.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                Window.BindCurrentConfig(GetCurentConfigVM());

                AdvancedConfigVM conf = CbConfigs.SelectedItem as AdvancedConfigVM;

                if (conf != null && conf.IsPedefinedConfig)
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
        /// Never returns null: with no selection, or on an exception, it returns a new empty
        /// AdvancedConfigVM.
        /// </summary>
        public AdvancedConfigVM GetCurentConfig()
        {
            try
            {
                AdvancedConfigVM conf = CbConfigs.SelectedItem as AdvancedConfigVM;
                if (conf != null)
                {
                    return conf;
                }
            }
            catch
            {
            }
            return new AdvancedConfigVM();
        }

        /// <summary>
        /// Handlers are removed from the old view model before the new one is built and added only
        /// after binding, so only the bound instance reacts. RefreshControls binds a separate
        /// instance first; the final BindCurrentConfig leaves the window on the one that has
        /// handlers.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_refresh)
                {
                    _currentConfigVm?.RemoveHandlers();

                    _currentConfigVm = GetCurentConfigVM();
                    RefreshControls();
                    Window.BindCurrentConfig(_currentConfigVm);
                    _currentConfigVm?.InitHandlers();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Stores the selected configuration's name in the repository's default info and persists
        /// it; failures are ignored.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = this.GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each call builds a new view model from the window, the current configuration, the filter
        /// view models and the visibility settings.
        /// </summary>
        public AdvancedConfigTreeWindowVM GetCurentConfigVM()
        {
            return new AdvancedConfigTreeWindowVM(Window, GetCurentConfig(), _advancedExportSettingsFiltersVms, _advancedExportSettingsVisibilitySettings);
        }

        /// <summary>
        /// Returns false only when the save recorded _saveFailed; in every other case, including an
        /// exception, it returns true. It passes null sender and arguments, and if the selection is
        /// the "-- Select Configuration --" entry, the Save As dialog is shown.
        /// </summary>
        public bool SaveAndSetDefaultConfig()
        {
            try
            {
                this.btSave_Click(null, null);
                if (_saveFailed)
                {
                    return false;
                }
                this.PersistDefault();
            }
            catch
            {

            }
            return true;
        }
        #endregion

        #region Fields

        private DocumentContainer _docH;

        /// <summary>
        /// Source of the configuration list, the default-configuration info and the reload used by
        /// Reload.
        /// </summary>
        private AdvancedConfigRepository _repository;

        private AdvancedExportSettingsVisibility _advancedExportSettingsVisibilitySettings;

        private AdvancedExportSettingsFiltersVms _advancedExportSettingsFiltersVms;

        /// <summary>
        /// The view model whose handlers are registered; it is replaced on each handled selection
        /// change.
        /// </summary>
        private AdvancedConfigTreeWindowVM _currentConfigVm;

        /// <summary>
        /// When false, ComboBox_SelectionChanged ignores the change; only Reload sets it false, and
        /// only briefly.
        /// </summary>
        private bool _refresh = true;

        /// <summary>
        /// Set in the catch blocks of Save and Save As and read by SaveAndSetDefaultConfig.
        /// </summary>
        private bool _saveFailed;

        #endregion
    }
}
