/*
 * Drives the detail configuration dialog: it picks a configuration repository, fills the
 * configurations combo box, filters it by category and group, and preselects the default
 * configuration. The constructor must run in a fixed order. The repository has to exist before the
 * list is filled, and the group filter manager has to exist before InsertUiControls binds to it.
 * Changing the category, changing the group or reloading replaces the repository or re-filters it.
 * Each of these ends in SetAvailableConfigurations, which swaps the combo's items and then selects
 * the default. The _refresh flag keeps RefreshControls from running while the items are being
 * swapped. PersistDefault writes the chosen category, configuration and group to the configuration
 * root and to the category folder.
 */
using LanmeNo.Wpf.Extensions.EventsHandlers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ac.Mui;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.Common.Excecutors.Implementations;
using LanmeNo.Revit.Extentions.Common.ConfigurationFiles;
using LanmeNo.Repository.Common;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using Window = System.Windows.Window;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class ConfigManagerSettings : DetailsConfigurationManagerBase
    {
        private SmartDetailsConfigurationRepository _repository;
        /// <summary>
        /// Static, so it is shared by every instance. The last constructor that found an
        /// InsertLabel decides which label receives the inserted-element count.
        /// </summary>
        public static Func<int, int> GetInsertedElements;
        private Label InsertLabel;
        /// <summary>
        /// Set by ReloadByCategories to the configuration whose name matches DefaultConfigName, or
        /// to the first configuration when none matches.
        /// </summary>
        private DeserializedObjectFromFile<SmartDetailsConfiguration> defaultCurrent;
        private readonly SmartDetailsConfigurationGroupingByCategoryManager
            _configurationGroupingByCategoryManager;

        /// <summary>
        /// False by default, so selection changes do not refresh the form until
        /// SetAvailableConfigurations first sets it to true. The explicit RefreshControls call at
        /// the end of the constructor covers the initial fill.
        /// </summary>
        private bool _refresh;

        public ConfigManagerSettings(SmartDetailsConfigurationType configType, UIApplication uiApp,
            TreeConfigMainWindow window,
            Document doc, bool isUpdate, List<SmartDetailHost> selectedElements, SmartDetailsConfiguration externalConfigFromElement = null, bool isOneUpdate= false, bool canBeModless = true,
            ActionExecutor actionExecutor = null) : base(
            configType, uiApp,
            window, new DetailsConfigurationControl(), isUpdate, selectedElements, canBeModless, actionExecutor)
        {
            Window.listBox.Visibility = Visibility.Hidden;
            Window.listBox.ItemTemplate = null;
            try
            {
                // The handler is wrapped with an action that unsubscribes it from Window.Closed.
                // Any failure here or in the resource merge below is swallowed, and construction
                // continues.
                Window.Closed += new EventHandler(OnWindowClosing).MakeWeakSpecial<EventHandler>(h => Window.Closed -= h);
                Window.Resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri(
                        "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\View\\SmartConnectionsTabTemplates.xaml",
                        UriKind.RelativeOrAbsolute)
                });
            }
            catch
            {
            }

            // Category folders sit under this root; ReloadByCategories appends "\\" plus the
            // folder name to it.
            PathToConfigs = GetConfigurationPath(_configType);

            if (externalConfigFromElement == null)
            {
                _repository = SmartDetailsConfigurationRepositoryFactory.Get(PathToConfigs, doc, _configType);
            }
            else
            {
                // A configuration taken from an element bypasses the file repository. The
                // repository holds just that one configuration, and its default group is the name
                // of the configuration's first group, or null if any link in that chain is
                // missing.
                _repository = SmartDetailsConfigurationRepository.GetDummyRepository();
                var configurations = new List<DeserializedObjectFromFile<SmartDetailsConfiguration>>
                    { new(externalConfigFromElement, null) };
                _repository.DefaultConfigInfo = new DefaultConfigurationNameAndCategoryProvider
                {
                    GroupName = externalConfigFromElement?.ConfigurationGroup?.Groups?.FirstOrDefault()?.Name
                };
                _repository.SetConfigurations(configurations);
            }

            if (isUpdate)
            {
                InitInsertButton(window);
            }

            // Only a non-null DefaultConfigInfo whose name is not "" overrides DefaultConfigName.
            // A null name is not equal to "", so it is also assigned.
            if (_repository.DefaultConfigInfo != null)
                if (_repository.DefaultConfigInfo.ConfigurationName != "")
                    DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            _configurationsUiControl.cbCategories.Visibility = Visibility.Visible;
            CbConfigs = Window.cbConfigsA;
            _configurationsUiControl.cbCategories.SelectionChanged += cbCategories_SelectionChanged;
            EnableDisableButtons(isOneUpdate);
            CbConfigs.SelectionChanged += cbConfigs_SelectionChanged;
            // In update mode each configuration also gets its side offset recalculated from the
            // gravity point after its defaults are set.
            var configs = _repository.GetConfigBaseInfo(false);
            foreach (var t in configs)
            {
                t.SetDefaultValues();
                if (isUpdate)
                {
                    t.SetSideOffsetByGravityPoint();
                }
            }

            CbConfigs.ItemsSource = configs;
            CbConfigs.DisplayMemberPath = "ConfigurationName";

            _configurationGroupingByCategoryManager =
                new SmartDetailsConfigurationGroupingByCategoryManager(Window.gridForCustomControls,
                    CbConfigs, isUpdate, _eventAggregator);

            // The category name may be null when the repository has no default info.
            _configurationGroupingByCategoryManager.Init(_repository?.DefaultConfigInfo?.CategoryName);

            // A group change re-filters the current repository through CurrentGroupChanged.
            _eventAggregator.GetEvent<SmartDetailsConfigurationGroupChangedEvent>().Subscribe(CurrentGroupChanged);

            // Must be created before InsertUiControls, which uses this manager as the groups
            // control's DataContext.
            _filterConfigsByGroupManager = new FilterByConfigGroupsManager(
                ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType),
                _eventAggregator,
                _repository?.DefaultConfigInfo?.GroupName,
                configType);


            // In update mode the groups control and the category combo are disabled, so the
            // category and group stay fixed while existing details are updated.
            InsertUiControls(Window, isUpdate);
            if (isUpdate)
            {
                _configurationsUiControl.cbCategories.IsEnabled = false;
            }

            // The static delegate is pointed at this instance only when a label exists; otherwise
            // it keeps whatever it held before.
            if (InsertLabel != null)
            {
                GetInsertedElements = ChangeInsertedLabelValue;
            }

            btGroups = _configurationsUiControl.GroupsControl.btGrouping;

            CreateJoinIntoSystemConfigrationControls();
            CreateFilterTreeViewControls();
            
            RefreshControls();
            InitializeCommands();
        }

        private void OnWindowClosing(object sender, EventArgs e)
        {
            // Runs when the window closes, so UI state is written even if the dialog is closed
            // without saving.
            SDRule.UiState.Persist();
        }

        private void CurrentGroupChanged()
        {
            // Filters the repository's configurations by the newly selected group and the selected
            // category. The combo is then refilled and the default is preselected again.
            SetAvailableConfigurations(FilterConfigsByGroup());
        }


        /// <summary>
        /// Rebuilds the group filter because the group settings may have changed, then picks the
        /// current group. The new manager starts at the default group name. If the config lacks
        /// that group, or the group is not available, it jumps to the config's first group, or to
        /// the not-assigned item when that group is missing or unavailable. The previously selected
        /// group wins whenever it is still available. Example: previous group "A" was deleted and
        /// config groups are ["B"], so the current group becomes B.
        /// </summary>
        protected override void OnConfigurationGroupSettingsChanged(SmartDetailsConfiguration config)
        {
            try
            {
                var currentGroup = _filterConfigsByGroupManager.CurrentGroup;
                _filterConfigsByGroupManager = new FilterByConfigGroupsManager(
                    ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType),
                    _eventAggregator,
                    _repository?.DefaultConfigInfo?.GroupName,
                    _configType);

                if (!config.ConfigurationGroup.ContainsGroup(_filterConfigsByGroupManager.CurrentGroup, _filterConfigsByGroupManager.AvailableGroups) ||
                    _filterConfigsByGroupManager.AvailableGroups.All(g => g.Name != _filterConfigsByGroupManager.CurrentGroup.Name))
                {
                    var jumpToGroup = config.ConfigurationGroup.Groups.FirstOrDefault();
                    if (jumpToGroup == null ||
                        _filterConfigsByGroupManager.AvailableGroups.All(g => g.Name != jumpToGroup.Name))
                    {
                        jumpToGroup = ConfigurationGroupItem.GetNotAssignedItem();
                    }
                    _filterConfigsByGroupManager.CurrentGroup = jumpToGroup;
                }

                if (_filterConfigsByGroupManager.AvailableGroups.Contains(currentGroup))
                {
                    _filterConfigsByGroupManager.CurrentGroup = currentGroup;
                }

                _filterConfigsByGroupManager.RefreshAvailableGroups();
                // Rebinds the UI to the new manager instance; without this the groups control
                // would keep showing the replaced manager.
                _configurationsUiControl.GroupsControl.DataContext = _filterConfigsByGroupManager;
            }
            catch
            {
                // ignored
            }
        }


        public void InsertUiControls(TreeConfigMainWindow form, bool isUpdate = false)
        {
            _configurationsUiControl.GroupsControl.DataContext = _filterConfigsByGroupManager;
            _configurationsUiControl.GroupsControl.IsEnabled = !isUpdate;
            if (_cbCategories != null)
                _cbCategories.IsEnabled = !isUpdate;
            // Places the configurations control in the window's first row.
            Window.FirstRowDockPlaceholder.Children.Add(_configurationsUiControl);
        }

        private void buttonSaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            // Saves before closing, so the window closes only after the save handler has run.
            btSave_Click(sender, e);
            CloseForm();
        }

        public static string GetConfigurationPath()
        {
            // Shortcut for callers that need the Details root path without an instance.
            return GetConfigurationPath(SmartDetailsConfigurationType.Details);
        }

        #region Events

        private void cbConfigs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Skipped while _refresh is false, which SetAvailableConfigurations and
                // PreselectDefaultConfiguration use to suppress refreshes during item swaps.
                if (_refresh)
                    RefreshControls();
            }
            catch
            {
                //ignore
            }
        }

        private void cbCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The combo shows display names, and the repository is stored per folder, so the
                // name is converted before reloading. A null selection throws and is swallowed.
                var categoryName = SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(
                    ((ComboBox)sender).SelectedValue.ToString());
                _eventAggregator.GetEvent<SmartDetailsConfgurationViewCurrentCategoryChangedEvent>()
                    .Publish();

                // In update mode the event is still published, but the configuration list is not
                // reloaded.
                if (!IsUpdate)
                {
                    ReloadByCategories(categoryName);
                }
                
            }
            catch
            {
                // ignored
            }
        }

        #endregion

        #region Reload

        protected override void Reload(bool refreshForm = true)
        {
            try
            {
                // Rereads the repository, then rebuilds the list for the category currently
                // selected in the combo.
                _repository.ReLoad();
                _repository.GetConfigBaseInfo(false);
                GetAndSetAvailableConfigurations(
                    SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(
                        _configurationsUiControl.cbCategories.SelectedValue?.ToString()), refreshForm);
            }
            catch
            {
                // ignored
            }
        }

        public void ReloadByCategories(string folderName, bool refreshForm = true)
        {
            try
            {
                // Replaces the repository with one rooted at the category subfolder, so later
                // filters and saves work against that category.
                _repository = SmartDetailsConfigurationRepositoryFactory.Get(PathToConfigs + "\\" + folderName, Doc,
                    _configType);
                if (_repository.DefaultConfigInfo != null)
                {
                    DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
                }

                if (_repository.Configurations.Any())
                {
                    // Example: with DefaultConfigName "X" and no configuration named X, the first
                    // configuration becomes defaultCurrent.
                    defaultCurrent = _repository.Configurations.FirstOrDefault(x =>
                                         x.Item.ConfigurationName == DefaultConfigName) ??
                                     _repository.Configurations.FirstOrDefault();
                }

                GetAndSetAvailableConfigurations(folderName, refreshForm);
            }
            catch
            {
                //ignore
            }
        }

        private void GetAndSetAvailableConfigurations(string folderName, bool refreshForm = true)
        {
            try
            {
                var configs = GetConfigsByCategory(folderName);
                SetAvailableConfigurations(configs, refreshForm);
            }
            catch
            {
                //ignore
            }
        }

        private void SetAvailableConfigurations(List<SmartDetailsConfiguration> configs, bool refreshForm = true)
        {
            try
            {
                foreach (var c in configs)
                {
                    c.SetDefaultValues();
                }

                // The flag is cleared around the ItemsSource swap, because the swap can raise
                // SelectionChanged and RefreshControls would run against a half-replaced list.
                _refresh = false;
                CbConfigs.ItemsSource = configs;
                CbConfigs.DisplayMemberPath = "ConfigurationName";
                _refresh = true;
                PreselectDefaultConfiguration(refreshForm, configs);
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Selects the configuration named DefaultConfigName and refreshes its detail family
        /// symbols first. When there is no default name or no match, it selects the first item. An
        /// empty list leaves nothing selected.
        /// </summary>
        private void PreselectDefaultConfiguration(bool refreshForm, List<SmartDetailsConfiguration> configs)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(DefaultConfigName)) //selektuj defaultni element
                {
                    var x = configs.Find(a => a.ConfigurationName == DefaultConfigName);
                    x?.RefreshDetailFamilySymbols();

                    if (x != null)
                    {
                        // RefreshControls runs for this selection only if refreshForm is true; the
                        // flag is then reset so that later user selections refresh again.
                        _refresh = refreshForm;
                        CbConfigs.SelectedItem = x;
                        _refresh = true;
                    }
                    else if (CbConfigs.Items.Count > 0)
                    {
                        // _refresh is true here (set just before this call), so selecting index 0
                        // refreshes the form.
                        CbConfigs.SelectedIndex = 0;
                    }
                }
                else if (CbConfigs.Items.Count > 0)
                {
                    CbConfigs.SelectedIndex = 0;
                }
            }
            catch
            {
                //ignore
            }
        }

        private List<SmartDetailsConfiguration> GetConfigsByCategory(string folderName)
        {
            var configs = _repository.GetConfigBaseInfo(false);
            // An empty category folder gets a default configuration created in it before
            // filtering.
            if (!_repository.Configurations.Any())
            {
                var categoryName =
                    SmartDetailsGlobalSettings.ConvertFromRepositoryFolderNameToCategoryDisplayName(folderName);
                var folderPath = PathToConfigs + "\\" + folderName;
                _repository.CreateDefaultConfiguration(_configType, folderPath, null, configs, categoryName);
            }

            return _filterConfigsByGroupManager.Filter(configs,
                SmartDetailsGlobalSettings.ConvertFromRepositoryFolderNameToCategoryDisplayName(folderName));
        }

        private List<SmartDetailsConfiguration> FilterConfigsByGroup()
        {
            // Unlike GetConfigsByCategory, this never creates a default and passes the combo's
            // selected value straight to the filter.
            var configs = _repository.GetConfigBaseInfo(false);
            return _filterConfigsByGroupManager.Filter(configs,
                _configurationsUiControl.cbCategories.SelectedValue?.ToString());
        }

        #endregion

        #region PersistDefault

        protected override void PersistDefault()
        {
            try
            {
                // Creates the default info if the repository has none, so the first save still
                // succeeds.
                _repository.DefaultConfigInfo ??= new DefaultConfigurationNameAndCategoryProvider();
                _repository.DefaultConfigInfo.CategoryName =
                    SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(
                        _configurationsUiControl.cbCategories.SelectedValue.ToString());

                // A null current config or category selection throws here, the exception is
                // swallowed, and nothing is written.
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig(false).ConfigurationName;
                _repository.DefaultConfigInfo.GroupName = _filterConfigsByGroupManager?.CurrentGroup?.Name;

                // Written both at the root, which the constructor's repository reads, and in the
                // category folder, which ReloadByCategories' repository reads, so either load path
                // finds the same default.
                _repository.DefaultConfigInfo.Persist(PathToConfigs + "\\");
                _repository.DefaultConfigInfo.Persist(PathToConfigs + "\\" + _repository.DefaultConfigInfo.CategoryName + "\\");
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Static variant for callers without a dialog instance. Unlike the instance method it does
        /// not create DefaultConfigInfo, so a repository without one writes nothing.
        /// </summary>
        public static void PersistDefault(SmartDetailsConfigurationRepository repository, string configurationName,
            string categoryName, string groupName, SmartDetailsConfigurationType configType)
        {
            try
            {
                repository.DefaultConfigInfo.CategoryName = categoryName;
                repository.DefaultConfigInfo.ConfigurationName = configurationName;
                repository.DefaultConfigInfo.GroupName = groupName;

                repository.DefaultConfigInfo.Persist(GetConfigurationPath(configType));
                repository.DefaultConfigInfo.Persist(GetConfigurationPath(configType) + "\\" + categoryName + "\\");
            }
            catch
            {
                // ignored
            }
        }

        #endregion

        #region Inserted elements label

        /// <summary>
        /// Only positive counts change the label; zero or negative values leave the previous text.
        /// The value is returned unchanged to fit the Func&lt;int, int&gt; delegate. Example: 3
        /// sets the content to "3 " followed by the localized "elements inserted" text.
        /// </summary>
        public int ChangeInsertedLabelValue(int insertedElemenValue)
        {
            if (insertedElemenValue > 0)
            {
                InsertLabel.Content = insertedElemenValue + " " + Localization.GetString("labelElementsInserted");
            }

            return insertedElemenValue;
        }

        #endregion
    }
}
