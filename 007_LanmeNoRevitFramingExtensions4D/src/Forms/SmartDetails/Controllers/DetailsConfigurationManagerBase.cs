/*
 * What the managers of the smart details configuration window share: the configuration type and
 * its folder, the window's configurations combo with the category and group controls above it,
 * the event aggregator they talk over, the filter of the listed rules, and the save, close and
 * grouping actions. The selected configuration is shown in the window through its tree view
 * model. A derived manager reloads its repository, remembers its default and re-filters after the
 * groups of a configuration changed.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Revit.UI;
using LanmeNo.Common.Excecutors.Implementations;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Prism.Events;
using ApplicationData = LanmeNo.Utilities.AppDomainUtils.ApplicationData;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public abstract class DetailsConfigurationManagerBase : ConfigManagerBase, IConfigManagerVM<DetailsConfigurationTreeWindowVM>
    {
        /// <summary>
        /// Split configurations are kept in this subfolder of the details configurations.
        /// </summary>
        public const string SplitsRepositoryFolderName = "Splits";

        private const string ConfigurationsFolderName = "Smart Details";

        protected readonly SmartDetailsConfigurationType _configType;
        protected readonly UIApplication _uiApp;
        protected readonly DetailsConfigurationControl _configurationsUiControl;
        protected readonly List<SmartDetailHost> _selectedElements;
        protected readonly bool _canBeModless;
        protected readonly ActionExecutor _actionExecutor;
        protected readonly IEventAggregator _eventAggregator = new EventAggregator();
        protected readonly FilterSmartDetailsTreeViewModel _filterTreeViewSettings = new FilterSmartDetailsTreeViewModel();
        protected FilterByConfigGroupsManager _filterConfigsByGroupManager;
        protected ComboBox _cbCategories;
        private Button _btGroups;

        protected DetailsConfigurationManagerBase(SmartDetailsConfigurationType configType, UIApplication uiApp,
            TreeConfigMainWindow window, DetailsConfigurationControl configurationsUiControl, bool isUpdate,
            List<SmartDetailHost> selectedElements, bool canBeModless, ActionExecutor actionExecutor)
            : base(uiApp?.ActiveUIDocument?.Document, window)
        {
            _configType = configType;
            _uiApp = uiApp;
            _configurationsUiControl = configurationsUiControl;
            _cbCategories = configurationsUiControl?.cbCategories;
            _selectedElements = selectedElements;
            _canBeModless = canBeModless;
            _actionExecutor = actionExecutor;
            IsUpdate = isUpdate;
        }

        public bool IsUpdate { get; }

        /// <summary>
        /// The grouping button: a click opens the groups of the selected configuration.
        /// </summary>
        protected Button btGroups
        {
            get => _btGroups;
            set
            {
                if (_btGroups != null)
                    _btGroups.Click -= btGroups_Click;
                _btGroups = value;
                if (_btGroups != null)
                    _btGroups.Click += btGroups_Click;
            }
        }

        /// <summary>
        /// The folder of the configurations of the type; split configurations sit in their own
        /// subfolder.
        /// </summary>
        public static string GetConfigurationPath(SmartDetailsConfigurationType configType)
        {
            var path = ApplicationData.GetFolderInApplicationDataAndToolFolder(ConfigurationsFolderName);
            return configType == SmartDetailsConfigurationType.Splits
                ? Path.Combine(path, SplitsRepositoryFolderName)
                : path;
        }

        /// <summary>
        /// The configuration selected in the combo; with none selected, a new default
        /// configuration when asked for one, else null.
        /// </summary>
        public SmartDetailsConfiguration GetCurentConfig(bool createWhenNoneSelected)
        {
            if (CbConfigs?.SelectedItem is SmartDetailsConfiguration selected)
                return selected;
            return createWhenNoneSelected ? SmartDetailsConfigurationMigrator.CreateDefaultConfiguration(_configType) : null;
        }

        public ConfigurationGroupItem GetCurrentGroup()
        {
            return _filterConfigsByGroupManager?.CurrentGroup;
        }

        public DetailsConfigurationTreeWindowVM GetCurentConfigVM()
        {
            var configuration = GetCurentConfig(true);
            return DetailsConfigurationTreeWindowVMFactory.Create(configuration, _filterTreeViewSettings, null, null, null, null, IsUpdate);
        }

        public bool SaveAndSetDefaultConfig()
        {
            try
            {
                btSave_Click(null, null);
                PersistDefault();
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Shows the selected configuration in the window.
        /// </summary>
        protected virtual void RefreshControls()
        {
            try
            {
                Window.BindCurrentConfig(GetCurentConfigVM());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the selected configuration into the folder of the category chosen; the empty
        /// placeholder configuration is never saved.
        /// </summary>
        public virtual void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var configuration = GetCurentConfig(false);
                if (configuration == null || configuration.IsEmptyConfig)
                    return;
                var category = _cbCategories?.SelectedValue?.ToString();
                var folder = string.IsNullOrEmpty(category)
                    ? PathToConfigs
                    : PathToConfigs + "\\" + SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(category);
                configuration.Persist(folder, "", null);
            }
            catch
            {
            }
        }

        public void CloseForm()
        {
            Window.Close();
        }

        /// <summary>
        /// In update mode the window's action button, captioned Insert, takes the configuration to
        /// the selected hosts: it saves it, makes it the default and closes the window.
        /// </summary>
        protected void InitInsertButton(TreeConfigMainWindow window)
        {
            window.buttonActionByConfig.Visibility = Visibility.Visible;
            window.buttonActionByConfig.Content = Localization.GetString("globalCaptionInsert", "Insert");
            window.buttonActionByConfig.Click += (sender, e) =>
            {
                SaveAndSetDefaultConfig();
                CloseForm();
            };
        }

        /// <summary>
        /// Updating the details of one rule keeps the configuration and category fixed.
        /// </summary>
        protected void EnableDisableButtons(bool isOneUpdate)
        {
            if (CbConfigs != null)
                CbConfigs.IsEnabled = !isOneUpdate;
            if (_cbCategories != null)
                _cbCategories.IsEnabled = !isOneUpdate;
        }

        /// <summary>
        /// The base offers no join into a system configuration; a manager that does overrides this.
        /// </summary>
        protected virtual void CreateJoinIntoSystemConfigrationControls()
        {
        }

        /// <summary>
        /// Adds the check box that lists only the rules inserting details; a change shows the
        /// configuration again.
        /// </summary>
        protected void CreateFilterTreeViewControls()
        {
            var checkBox = new CheckBox
            {
                Content = Localization.GetString("labelShowOnlyRulesWithInsertDetails", "Show only rules inserting details"),
                VerticalAlignment = VerticalAlignment.Center,
                DataContext = _filterTreeViewSettings
            };
            checkBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                new Binding(nameof(FilterSmartDetailsTreeViewModel.ShowOnlyNodesWithInsertDetails)));
            checkBox.Checked += (sender, e) => RefreshControls();
            checkBox.Unchecked += (sender, e) => RefreshControls();
            Window.gridForCustomControlsBeforeConfigurations.Children.Add(checkBox);
        }

        /// <summary>
        /// Wires the window's save and cancel buttons.
        /// </summary>
        protected void InitializeCommands()
        {
            Window.btSaveA.Click += btSave_Click;
            Window.buttonCancel.Click += (sender, e) => CloseForm();
        }

        private void btGroups_Click(object sender, RoutedEventArgs e)
        {
            var configuration = GetCurentConfig(false);
            if (configuration == null)
                return;
            DetailsGroupingController.ShowConfigurationWindow(configuration, this);
            OnConfigurationGroupSettingsChanged(configuration);
        }

        protected abstract void OnConfigurationGroupSettingsChanged(SmartDetailsConfiguration config);

        protected abstract void Reload(bool refreshForm = true);

        protected abstract void PersistDefault();
    }
}
