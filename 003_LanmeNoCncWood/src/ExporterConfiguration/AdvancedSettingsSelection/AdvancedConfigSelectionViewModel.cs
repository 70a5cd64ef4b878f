/*
 * Lets the user pick which advanced CNC configuration an export configuration links to. The
 * constructor opens a repository in the "CNC Configurations" folder under Core's active
 * configurations location and loads the list once. Reload builds the list, adding a persisted
 * placeholder for an empty repository, and then restores the saved choice or falls back to the
 * default. Assigning CurrentConfig copies its GUID and name into the parent's
 * LinkedAdvancedConfig, and the edit command stores the current name as the default, opens the
 * configuration window, and reloads.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Licensing;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using System;
using LanmeNo.Wpf.Extensions.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using System.IO;

namespace LanmeNo.CncWood.ExporterConfiguration.AdvancedSettingsSelection
{
    public class AdvancedConfigSelectionViewModel : ViewModelBaseWithUIValidation
    {
        private DocumentContainer _docH;
        /// <summary>
        /// Owner of the LinkedAdvancedConfig that this view model reads and overwrites.
        /// </summary>
        private ExportConfiguration _parentConfig;

        private AdvancedConfigRepository _repository;
        private string _pathToConfigs;

        private AdvancedConfigVM _currentConfig;
        private ObservableCollection<AdvancedConfigVM> _availableConfigurations;

        public ObservableCollection<AdvancedConfigVM> AvailableConfigurations
        {
            get
            {
                return _availableConfigurations;
            }

            set
            {
                SetProperty(ref _availableConfigurations, value);
            }
        }
        public AdvancedConfigVM CurrentConfig
        {
            get
            {
                // The lazy fallback to the first entry writes the field directly, so it raises no
                // change notification and leaves the parent's settings untouched.
                if (_currentConfig == null)
                {
                    _currentConfig = AvailableConfigurations?.FirstOrDefault();
                }
                return _currentConfig;
            }
            set
            {
                SetProperty(ref _currentConfig, value);

                // A null selection leaves the parent's stored GUID and name as they were.
                if (_currentConfig != null)
                {
                    if (_parentConfig.LinkedAdvancedConfig == null)
                    {
                        _parentConfig.LinkedAdvancedConfig = new AdvancedConfigSettings();
                    }

                    _parentConfig.LinkedAdvancedConfig.SelectedConfigurationGUID = _currentConfig.GUID;
                    _parentConfig.LinkedAdvancedConfig.SelectedConfigurationName = _currentConfig.ConfigurationName;
                }
            }
        }

        public RelayCommandWithRS EditConfigCommand { get; private set; }


        public AdvancedConfigSelectionViewModel(DocumentContainer docH, ExportConfiguration parentConfig)
        {
            _docH = docH;
            _parentConfig = parentConfig;

            _pathToConfigs = Path.Combine(Core.GetActiveConfigurationsLocation(), "CNC Configurations");
            _repository = new AdvancedConfigRepository(_pathToConfigs);

            Reload(false);

            EditConfigCommand = new RelayCommandWithRS(
               ExecuteEditConfigCommand,
               CanExecuteEditConfigCommand
              );
        }

        private void Reload(bool reload)
        {
            AvailableConfigurations = null;

            if (reload)
            {
                // Only a reload refreshes the default name from the provider and rereads the
                // repository; the first load uses the repository's current state.
                _repository.DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_pathToConfigs);
                _repository.ReLoad();
            }

            List<AdvancedConfigVM> configs = _repository.GetConfigBaseInfo();
            // If Configurations is null, the comparison is false, so the placeholder is added only
            // when the repository reports zero entries.
            if (_repository.Configurations?.Count() == 0)
            {
                AdvancedConfigVM vm = new AdvancedConfigVM() { ConfigurationName = "-- Select Configuration --" };
                vm.Persist("SelectConfiguration", _pathToConfigs);
                configs.Add(vm);
            }

            string defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            AvailableConfigurations = new ObservableCollection<AdvancedConfigVM>(configs);

            // если в модели нет сохраненной конфигурации - выбрать дефолтную (определенную в репозитории)
            if (!AvailableConfigurations.Any(c => c.GUID == _parentConfig.LinkedAdvancedConfig?.SelectedConfigurationGUID))
            {
                // The saved settings are replaced, and assigning CurrentConfig then fills the new
                // object with the default entry's GUID and name, or with the first entry's when no
                // name matches.
                _parentConfig.LinkedAdvancedConfig = new AdvancedConfigSettings();
                var newConfig = configs.Find(x => x.ConfigurationName == defaultConfigName);

                if (newConfig == null)
                {
                    CurrentConfig = AvailableConfigurations.FirstOrDefault();
                }
                else
                {
                    CurrentConfig = newConfig;
                }
            }
            else//есть сохраненная в модели - показать её
            {
                // After an edit, a default name that differs from the saved name wins: with "Beta"
                // saved and "Alpha" now the default, Alpha is selected and written to the parent.
                // If Find returns null, the parent is unchanged and the getter falls back to the
                // first entry.
                if (reload && defaultConfigName != _parentConfig.LinkedAdvancedConfig.SelectedConfigurationName)
                    CurrentConfig = configs.Find(x => x.ConfigurationName == defaultConfigName);
                else
                    CurrentConfig = configs.Find(c => c.GUID == _parentConfig.LinkedAdvancedConfig?.SelectedConfigurationGUID);
            }
        }

        #region Commands

        /// <summary>
        /// Editing is allowed only while the base class records no UI validation errors.
        /// </summary>
        private bool CanExecuteEditConfigCommand(object obj)
        {
            return !_uiErrors.Any();
        }
        private void ExecuteEditConfigCommand(object obj)
        {
            try
            {
                // Any failure while storing the current name as the repository default is ignored,
                // so the window still opens.
                try
                {
                    _repository.DefaultConfigInfo.ConfigurationName = CurrentConfig.ConfigurationName;
                    _repository.DefaultConfigInfo.Persist();
                }
                catch { }

                Core.ShowAdvancedExportConfigWindow(_docH);
                // Reloading with true picks up changes made in the window; exceptions from either
                // step are shown in a message box.
                Reload(true);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
        }
        #endregion
    }
    /// <summary>
    /// Selection record kept on ExportConfiguration.LinkedAdvancedConfig: the GUID matches entries
    /// on reload, and the name is compared against the repository default.
    /// </summary>
    public class AdvancedConfigSettings
    {
        public string SelectedConfigurationGUID { get; set; }
        public string SelectedConfigurationName { get; set; }
    }
}
