/*
 * Drives the details configuration window of the MEP tool. Unlike the smart connections manager it
 * has no category combo: one repository holds the configurations of every category, and the list
 * is filtered by the selected group alone. The grouping dialog reaches the repositories through
 * GetDetailsRepository and GetGroupRepository.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.Revit.Extentions.Common.ConfigurationFiles;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class MepConfigurationsManager : DetailsConfigurationManagerBase
    {
        private readonly SmartDetailsMultiCategoryRepository _repository;

        /// <summary>
        /// Cleared while the combo's items are swapped, so the swap does not refresh the window.
        /// </summary>
        private bool _refresh;

        public MepConfigurationsManager(SmartDetailsConfigurationType configType, UIApplication uiApp,
            TreeConfigMainWindow window, bool isUpdate, List<SmartDetailHost> selectedElements,
            SmartDetailsConfiguration externalConfigFromElement = null, bool isOneUpdate = false, bool canBeModless = true)
            : base(configType, uiApp, window, new DetailsConfigurationControl(), isUpdate, selectedElements, canBeModless, null)
        {
            PathToConfigs = GetConfigurationPath(_configType);
            // A configuration taken from an element is shown alone, without the files.
            _repository = externalConfigFromElement == null
                ? new SmartDetailsMultiCategoryRepository(PathToConfigs, Doc, _configType)
                : SmartDetailsMultiCategoryRepository.GetDummyRepository(externalConfigFromElement, Doc, _configType);
            if (isUpdate)
                InitInsertButton(window);
            if (!string.IsNullOrEmpty(_repository.DefaultConfigInfo?.ConfigurationName))
                DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            CbConfigs = Window.cbConfigsA;
            CbConfigs.DisplayMemberPath = nameof(SmartDetailsConfiguration.ConfigurationName);
            CbConfigs.SelectionChanged += (sender, e) =>
            {
                if (_refresh)
                    RefreshControls();
            };
            EnableDisableButtons(isOneUpdate);

            _eventAggregator.GetEvent<SmartDetailsConfigurationGroupChangedEvent>().Subscribe(() => SetAvailableConfigurations());
            _filterConfigsByGroupManager = new FilterByConfigGroupsManager(GetGroupRepository(), _eventAggregator,
                _repository.DefaultConfigInfo?.GroupName, _configType);
            _configurationsUiControl.GroupsControl.DataContext = _filterConfigsByGroupManager;
            _configurationsUiControl.GroupsControl.IsEnabled = !isUpdate;
            Window.FirstRowDockPlaceholder.Children.Add(_configurationsUiControl);
            btGroups = _configurationsUiControl.GroupsControl.btGrouping;

            CreateFilterTreeViewControls();
            SetAvailableConfigurations();
            InitializeCommands();
        }

        public SmartDetailsMultiCategoryRepository GetDetailsRepository()
        {
            return _repository;
        }

        public ConfigurationsGroupRepositoryWithNoneAndNotAssigned GetGroupRepository()
        {
            return ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType);
        }

        /// <summary>
        /// Fills the combo with the configurations of the selected group and selects the default
        /// one, else the first.
        /// </summary>
        private void SetAvailableConfigurations(bool refreshForm = true)
        {
            try
            {
                var configs = _filterConfigsByGroupManager.Filter(_repository.GetConfigBaseInfo(false));
                configs.ForEach(c => c.SetDefaultValues());
                _refresh = false;
                CbConfigs.ItemsSource = configs;
                var defaultConfig = configs.Find(c => c.ConfigurationName == DefaultConfigName);
                defaultConfig?.RefreshDetailFamilySymbols();
                _refresh = refreshForm;
                if (defaultConfig != null)
                    CbConfigs.SelectedItem = defaultConfig;
                else if (CbConfigs.Items.Count > 0)
                    CbConfigs.SelectedIndex = 0;
                _refresh = true;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The groups may have changed: the group filter is built anew, keeping the group it had
        /// selected while that group still exists.
        /// </summary>
        protected override void OnConfigurationGroupSettingsChanged(SmartDetailsConfiguration config)
        {
            try
            {
                var currentGroup = _filterConfigsByGroupManager.CurrentGroup;
                _filterConfigsByGroupManager = new FilterByConfigGroupsManager(GetGroupRepository(), _eventAggregator,
                    _repository.DefaultConfigInfo?.GroupName, _configType);
                if (_filterConfigsByGroupManager.AvailableGroups.Contains(currentGroup))
                    _filterConfigsByGroupManager.CurrentGroup = currentGroup;
                _filterConfigsByGroupManager.RefreshAvailableGroups();
                _configurationsUiControl.GroupsControl.DataContext = _filterConfigsByGroupManager;
            }
            catch
            {
                // ignored
            }
        }

        protected override void Reload(bool refreshForm = true)
        {
            _repository.ReLoad();
            SetAvailableConfigurations(refreshForm);
        }

        protected override void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo ??= new DefaultConfigurationNameAndCategoryProvider();
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig(false).ConfigurationName;
                _repository.DefaultConfigInfo.GroupName = _filterConfigsByGroupManager?.CurrentGroup?.Name;
                _repository.DefaultConfigInfo.Persist(PathToConfigs + "\\");
            }
            catch
            {
                // ignored
            }
        }
    }
}
