/*
 * The add-details window's model: the frame-detail configurations to choose from, the one chosen
 * (at first the last used one), editing the configurations in their own window, and remembering
 * the chosen one as the last used when the user accepts. Written from its caller (AddDetailsShow).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class AddDetailsViewModel : INotifyPropertyChanged
    {
        private readonly FrameDetailsConfigurationRepository _repository;
        private readonly Action _editConfigurations;
        private readonly Action<string> _setLastUsedConfigurationName;
        private string _selectedConfiguration;
        private List<string> _configurationNames = new List<string>();

        public event PropertyChangedEventHandler PropertyChanged;

        public AddDetailsViewModel(FrameDetailsConfigurationRepository repository, Action editConfigurations,
            Action<string> setLastUsedConfigurationName, IProvider<string> lastUsedConfigurationNameProvider)
        {
            _repository = repository;
            _editConfigurations = editConfigurations;
            _setLastUsedConfigurationName = setLastUsedConfigurationName;
            ReadConfigurationNames(lastUsedConfigurationNameProvider?.Provide());
        }

        public List<string> ConfigurationNames
        {
            get => _configurationNames;
            private set
            {
                _configurationNames = value;
                OnPropertyChanged(nameof(ConfigurationNames));
            }
        }

        public string SelectedConfiguration
        {
            get => _selectedConfiguration;
            set
            {
                _selectedConfiguration = value;
                OnPropertyChanged(nameof(SelectedConfiguration));
            }
        }

        /// <summary>Opens the configurations for editing, then reads them again, keeping the chosen one where it still is.</summary>
        public void EditConfigurations()
        {
            _editConfigurations?.Invoke();
            _repository?.ReLoad();
            ReadConfigurationNames(SelectedConfiguration);
        }

        /// <summary>The chosen configuration becomes the last used one.</summary>
        public void Accept()
        {
            if (!string.IsNullOrEmpty(SelectedConfiguration))
                _setLastUsedConfigurationName?.Invoke(SelectedConfiguration);
        }

        private void ReadConfigurationNames(string toSelect)
        {
            ConfigurationNames = _repository?.Configurations?.Where(x => x?.Item != null)
                .Select(x => x.Item.ConfigurationName).ToList() ?? new List<string>();
            SelectedConfiguration = ConfigurationNames.Contains(toSelect) ? toSelect : ConfigurationNames.FirstOrDefault();
        }

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
