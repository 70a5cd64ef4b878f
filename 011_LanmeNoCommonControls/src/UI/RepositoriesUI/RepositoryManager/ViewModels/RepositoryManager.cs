/*
 * Manages the configurations of one repository folder for a view: lists them, keeps the active one
 * (remembered in the folder) and announces it with RepositoryChangedEvent, and saves, saves as,
 * renames and deletes them. Saving starts with a "…InvokedEvent"; the view model that owns the
 * active configuration answers with the configuration to keep (RepositorySaveEvent and the like),
 * which is then written to the folder, named by its GUID. A new or renamed configuration takes the
 * name typed into NewConfigurationName. An empty folder gets the default configurations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using LanmeNo.Repository.Configuration.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Wpf.Extensions.Base;
using Prism.Events;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// Sits between the view, the folder repository and the event aggregator. The commands only
    /// publish the "…InvokedEvent" requests; the writes happen in Save, SaveAs and Rename, which
    /// run when the matching configuration event is published back. Every change ends in Reload,
    /// which replaces the list and sets the selection through SelectedConfiguration, so each new
    /// choice is remembered in the folder. Call Initialize before Init: until Init runs, selections
    /// are remembered but no RepositoryChangedEvent is published.
    /// </summary>
    public class RepositoryManager<T> : ViewModelBase where T : class, IConfiguration
    {
        private readonly CurrentRepositoryProvider<T> _currentRepositoryProvider;
        private readonly AvailableConfigsProvider<T> _availableConfigsProvider;
        private readonly GenericEmptyConfigsChecker<T> _emptyConfigsChecker;
        private readonly IFactory<List<T>> _defaultConfigurations;
        private readonly IDirectoryRepository<T> _repository;
        private readonly IEventAggregator _eventAggregator;

        private ObservableCollection<T> _configurations = new ObservableCollection<T>();
        private T _selectedConfiguration;
        private string _newConfigurationName;
        private Visibility _saveButtonVisibility = Visibility.Visible;
        /// <summary>
        /// False until Init runs. While it is false, selection changes are still remembered in the
        /// folder but not published, so listeners don't hear about the selection Initialize makes.
        /// </summary>
        private bool _announceChanges;

        public RepositoryManager(string repositoryLocation,
            CurrentRepositoryProvider<T> currentRepositoryProvider,
            AvailableConfigsProvider<T> availableConfigsProvider,
            GenericEmptyConfigsChecker<T> emptyConfigsChecker,
            IFactory<List<T>> defaultConfigurations,
            IDirectoryRepository<T> repository,
            IFactory<IRepository<T>, string> repositoryFactory,
            IEventAggregator eventAggregator,
            bool fromAllUsers)
        {
            RepositoryLocation = repositoryLocation;
            _currentRepositoryProvider = currentRepositoryProvider;
            _availableConfigsProvider = availableConfigsProvider;
            _emptyConfigsChecker = emptyConfigsChecker;
            _defaultConfigurations = defaultConfigurations;
            _repository = repository;
            _eventAggregator = eventAggregator;

            SaveCommand = new RelayCommand(ExecuteSaveCommand);
            SaveAsCommand = new RelayCommand(_ => _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Publish());
            RenameCommand = new RelayCommand(_ => _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Publish());
            DeleteCommand = new RelayCommand(_ => Delete(SelectedConfiguration));

            // The writes happen here, not in the commands: each handler runs when a configuration
            // is published on the matching event.
            _eventAggregator.GetEvent<RepositorySaveEvent<T>>().Subscribe(Save);
            _eventAggregator.GetEvent<RepositorySaveAsEvent<T>>().Subscribe(SaveAs);
            _eventAggregator.GetEvent<RepositoryRenameEvent<T>>().Subscribe(Rename);
        }

        public string RepositoryLocation { get; }

        public ICommand SaveCommand { get; }
        public ICommand SaveAsCommand { get; }
        public ICommand RenameCommand { get; }
        public ICommand DeleteCommand { get; }

        public ObservableCollection<T> Configurations
        {
            get => _configurations;
            set => SetProperty(ref _configurations, value);
        }

        /// <summary>Choosing a configuration remembers it and, once Init has run, announces it.</summary>
        public T SelectedConfiguration
        {
            get => _selectedConfiguration;
            set
            {
                // SetProperty reports no change when the same value is set again; then nothing is
                // remembered or published.
                if (!SetProperty(ref _selectedConfiguration, value))
                    return;

                _currentRepositoryProvider.SetCurrentRepository(value);
                if (_announceChanges)
                    _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(value);
            }
        }

        public string NewConfigurationName
        {
            get => _newConfigurationName;
            set => SetProperty(ref _newConfigurationName, value);
        }

        public Visibility SaveButtonVisibility
        {
            get => _saveButtonVisibility;
            set => SetProperty(ref _saveButtonVisibility, value);
        }

        public void SetSaveButtonVisibility(Visibility visibility) => SaveButtonVisibility = visibility;

        /// <summary>Loads the folder's configurations (the defaults when it has none) and picks the remembered one.</summary>
        public void Initialize()
        {
            var configurations = _availableConfigsProvider.Provide();
            // Empty means null, or no entry with a non-blank GUID. The defaults are then written
            // under their own GUIDs, and the list is read again from the folder.
            if (_emptyConfigsChecker.IsEmpty(configurations))
            {
                foreach (var configuration in _defaultConfigurations?.Construct() ?? new List<T>())
                    _repository.Save(configuration.GUID, configuration);
                configurations = _availableConfigsProvider.Provide();
            }

            // GetCurrentRepository falls back to the first default when nothing is remembered, and
            // Reload falls back to the first entry when that GUID isn't in the list.
            Reload(configurations, _currentRepositoryProvider.GetCurrentRepository(_defaultConfigurations)?.GUID);
        }

        /// <summary>Announces the active configuration, and every later change of it.</summary>
        public void Init()
        {
            _announceChanges = true;
            _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(SelectedConfiguration);
        }

        public void ExecuteSaveCommand(object parameter)
        {
            // Only asks for the configuration; nothing is written until a RepositorySaveEvent
            // reaches Save.
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Publish();
        }

        private void Save(T configuration)
        {
            if (configuration == null)
                return;

            // The same GUID means the entry already stored under it is overwritten. The list is
            // then re-read, and the saved configuration is selected by that GUID.
            _repository.Save(configuration.GUID, configuration);
            Reload(_availableConfigsProvider.Provide(), configuration.GUID);
        }

        private void SaveAs(T configuration)
        {
            if (configuration == null)
                return;

            // A fresh GUID makes Save store a new entry and leaves the original's entry in place.
            // A blank NewConfigurationName keeps the copied name.
            configuration.GUID = Guid.NewGuid().ToString();
            if (!string.IsNullOrWhiteSpace(NewConfigurationName))
                configuration.ConfigurationName = NewConfigurationName;
            Save(configuration);
        }

        private void Rename(T configuration)
        {
            // Unlike SaveAs, a rename needs a name. The GUID stays, so Save overwrites the same
            // entry.
            if (configuration == null || string.IsNullOrWhiteSpace(NewConfigurationName))
                return;

            configuration.ConfigurationName = NewConfigurationName;
            Save(configuration);
        }

        private void Delete(T configuration)
        {
            if (configuration == null)
                return;

            _repository.Delete(configuration.GUID);
            // This calls Initialize, not just Reload: if the last entry was deleted, the defaults
            // are written back, and the selection is chosen again as at start.
            Initialize();
        }

        /// <summary>Shows the configurations as loaded and selects the one with the GUID, else the first.</summary>
        private void Reload(List<T> configurations, string selectedGuid)
        {
            Configurations = new ObservableCollection<T>(configurations);
            // Clearing the field without going through the setter makes the next assignment a
            // change even for the same object, so the choice is remembered and, after Init,
            // announced. For example, with GUIDs a and b, selectedGuid b selects b, an unknown
            // GUID selects a, and an empty list leaves the selection null.
            _selectedConfiguration = null;
            SelectedConfiguration = Configurations.FirstOrDefault(x => x.GUID == selectedGuid) ?? Configurations.FirstOrDefault();
        }
    }
}
