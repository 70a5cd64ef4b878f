/*
 * Keeps a list of measure configurations loaded from a repository, shows it in the window's
 * configuration combo box, and runs save, save-as, rename, delete, create and settings commands on
 * it. Stored configurations are wrapped in MeasureConfigurationWrapper and cached in a collection
 * that is filled on first read. Whenever the selection changes, the rules currently shown in the
 * tree are written back into the configuration being left, and the new selection is published
 * through the event aggregator. The constructor builds handlers and commands at once, but combo
 * bindings and command wiring wait for the view's first Loaded event.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.Common.Providers;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.UI.GetValueViews;
using LanmeNo.Utilities;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.Common.UI;
using LanmeNo.Common.UI.ViewInitialization;
using LanmeNo.Common;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingDimensioning.UI.View.MessageView;
using LanmeNo.Revit.FramingDimensioning.UI.ViewModel.MessageViewModel;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Utilities.AppDomainUtils;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MeasureConfigurationWrapper = LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.MeasureConfigurationWrapper;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
   public class TreeConfigurationSelectionViewModel : ViewModelFirstBase<TreeConfigMainWindow>
   {
      /// <summary>
      /// Not readonly because ChangeRepository swaps it at run time.
      /// </summary>
      private IRepository<MeasureConfiguration> _measureConfigRepository;
      private readonly IEventAggregator _eventAggregator;
      private readonly TreeViewModel _treeViewModel;
      /// <summary>
      /// Asked for the configuration to select each time the list is reloaded.
      /// </summary>
      private ICollectionItemProvider<MeasureConfigurationWrapper> _initialConfigProvider;
      private MeasureConfigurationWrapper _selectedMeasureConfiguration;
      /// <summary>
      /// Lazy cache; null means the next read of MeasureConfigurations reloads from the repository
      /// and reselects.
      /// </summary>
      private ObservableCollection<MeasureConfigurationWrapper> _measureConfigurations;
      private readonly IFactory<MeasureConfiguration, string> _measureConfigurationFactory;
      /// <summary>
      /// Passed to every wrapper this class creates.
      /// </summary>
      private readonly bool _displayFullTextNoteSetting;

      public TreeConfigurationSelectionViewModel(TreeConfigMainWindow view, 
          TreeViewModel treeViewModel, ConfigurationSettingsMainViewModel configurationSettingsMainViewModel,
          IRepository<MeasureConfiguration> measureConfigRepository,
          ICollectionItemProvider<MeasureConfigurationWrapper> initialConfigProvider,
          IFactory<MeasureConfiguration, string> measureConfigurationFactory, IEventAggregator eventAggregator, bool displayFullTextNoteSetting) : base(view)
      {
         _displayFullTextNoteSetting = displayFullTextNoteSetting;
         _measureConfigRepository = measureConfigRepository;
         _initialConfigProvider = initialConfigProvider;
         _eventAggregator = eventAggregator;
         _treeViewModel = treeViewModel;
         _measureConfigurationFactory = measureConfigurationFactory;
         ConfigurationSettingsMainViewModel = configurationSettingsMainViewModel;
         Initialize();
      }

      public MeasureConfigurationWrapper SelectedMeasureConfiguration
      {
         get { return _selectedMeasureConfiguration; }
         set
         {
            // Runs before the field is reassigned, so the tree's current rules go into the
            // configuration being left rather than the new one.
            UpdateSelectedMeasureConfigurationModelRulesOrder();
            _selectedMeasureConfiguration = value;
            OnPropertyChanged("SelectedMeasureConfiguration");
         }
      }

      public ObservableCollection<MeasureConfigurationWrapper> MeasureConfigurations
      {
         get
         {
            // The first read triggers the load and initial selection; later reads return the
            // cached collection.
            return GetConfigurations();
         }
      }
      public ConfigurationSettingsMainViewModel ConfigurationSettingsMainViewModel { get; private set; }

      public void ChangeRepository(IRepository<MeasureConfiguration> measureConfigRepository)
      {
         _measureConfigRepository = measureConfigRepository;
         // Clearing the cache defers the reload to the next read of MeasureConfigurations; no
         // change notification is raised here.
         _measureConfigurations = null;
      }
      
      public void ChangeInitialConfigProvider(ICollectionItemProvider<MeasureConfigurationWrapper> initialConfigProvider)
      {
         // Takes effect only on the next reload of the list.
         _initialConfigProvider = initialConfigProvider;
      }

      public RelayCommand SaveConfigCommand { get; private set; }

      public RelayCommand SaveAsConfigCommand { get; private set; }

      public RelayCommand DeleteConfigCommand { get; private set; }

      public RelayCommand RenameConfigCommand { get; private set; }
      public RelayCommand CreateNewConfigCommand { get; private set; }

      public RelayCommand OpenConfigSettingsCommand { get; private set; }

      private void ExecuteSaveConfigCommand(object obj)
      {
         // Rules order and node filters are pushed into the model first so the saved model matches
         // what the tree shows.
         UpdateSelectedMeasureConfigurationModelRulesOrder();
         UpdateFilters();
         _measureConfigRepository.Save(SelectedMeasureConfiguration.Model);
      }

      public void UpdateFilters()
      {
         // Each node's Data is cast to MeasureRuleWrapper, so a node holding any other type throws
         // InvalidCastException.
         _treeViewModel.TreeNodeViewModel.TreeNodes.Select(d => (MeasureRuleWrapper) d.Data).ForEachExt(x=>x.SaveFilters());
      }

      private void ExecuteRenameConfigCommand(object obj)
      {
         var viewModel = new GetValueViewModel(_selectedMeasureConfiguration.Name);
         var view = new GetValueView(viewModel, new ViewPositionInitializer());
         var result = view.ShowDialog();

         // A cancelled or closed dialog yields false or null and leaves everything unchanged.
         if(result == null || !result.Value)
            return;

         var configWithTheSameNameInRepository = _measureConfigRepository.Get(viewModel.Value);
         var configWithTheSameName = MeasureConfigurations.FindAllExt(x => x.Name == viewModel.Value).FirstOrDefault();
         // The overwrite prompt appears only when the name exists both in the repository and in
         // the loaded list; a negative answer aborts.
         if (configWithTheSameNameInRepository != null && configWithTheSameName != null)
         {
            var result2 = MessageBoxZaltezaUtils.PickIfToAllowToOverwriteFile(viewModel.Value);
            if (!result2)
               return;
         }
         // The stored entry under the old name is removed before renaming. Another list entry
         // already using the new name is dropped so only one entry keeps it. When the name is
         // unchanged that step is skipped, because it would remove the selected wrapper itself.
         _measureConfigRepository.Delete(SelectedMeasureConfiguration.Model.Name);
         if (viewModel.Value != SelectedMeasureConfiguration.Name)
            RemoveIfExists(viewModel.Value);
         SelectedMeasureConfiguration.Name = viewModel.Value;
         _measureConfigRepository.Save(SelectedMeasureConfiguration.Model);
      }

      private void ExecuteDeleteConfigCommand(object obj)
      {
         _measureConfigRepository.Delete(SelectedMeasureConfiguration.Model.Name);
         // The removal raises CollectionChanged, which re-evaluates whether delete stays enabled.
         MeasureConfigurations.Remove(SelectedMeasureConfiguration);
         SelectedMeasureConfiguration = MeasureConfigurations.FirstOrDefault();
      }

      private bool CanExecuteDeleteConfigCommand(object obj)
      {
         // Keeps at least one configuration: with a single entry, delete is disabled.
         return MeasureConfigurations.Count > 1;
      }

      private void ExecuteSaveAsConfigCommand(object obj)
      {
         var viewModel = new GetValueViewModel(_selectedMeasureConfiguration.Name);
         var view = new GetValueView(viewModel, new ViewPositionInitializer());
         var result = view.ShowDialog();
         if(result == null || !result.Value)
            return;

         var configWithTheSameNameInRepository = _measureConfigRepository.Get(viewModel.Value);
         var configWithTheSameName = MeasureConfigurations.FindAllExt(x => x.Name == viewModel.Value).FirstOrDefault();
         if (configWithTheSameNameInRepository != null && configWithTheSameName != null)
         {
            var result2 = MessageBoxZaltezaUtils.PickIfToAllowToOverwriteFile(viewModel.Value);
            if (!result2)
               return;
         }

         // The copy gets a new model from the factory under the typed name, taking Version,
         // Settings and Rules from the selected model.
         var configToCopy = Duplicate(SelectedMeasureConfiguration.Model, viewModel.Value);
         SaveConfigAsNew(configToCopy, viewModel.Value);
         // The copy is read back from the repository; AddNewConfig replaces any same-named list
         // entry with it and selects it.
         LoadNewMeasureConfiguration(viewModel.Value);
      }

      private void ExecuteCreateNewConfigCommand(object obj)
      {
         var configToCopy = _measureConfigurationFactory.Create(string.Empty);
         // Example: with "New Config" and "New Config (1)" already listed, the name becomes "New
         // Config (2)".
         configToCopy.Name = GetNonExestingName("New Config",  MeasureConfigurations.Select(c=>c.Name));
         SaveConfigAsNew(configToCopy, configToCopy.Name);
         // The saved object itself is wrapped, appended and selected, without reading it back from
         // the repository.
         AddNewConfig(configToCopy);
      }

      private void ExecuteOpenConfigSettingsCommand(object obj)
      {
         var configurationSettingsMainView = new ConfigurationSettingsMainView(ConfigurationSettingsMainViewModel, new ViewPositionInitializer());
         configurationSettingsMainView.Topmost = true; 

         // Only under this application-domain check are the window's settings bound to the named
         // XML file.
         if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation()) 
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(configurationSettingsMainView, "ConfigurationSettingsMainView.xml", false, true);

         configurationSettingsMainView.ShowDialog();
      }

      private void LoadNewMeasureConfiguration(string configurationName)
      {
         var newConfig = _measureConfigRepository.Get(configurationName);
         newConfig.Do(config =>
         {
            AddNewConfig(config);
         });
      }


      /// <summary>
      /// The selected model's name and ID are changed only for the duration of the save and then
      /// restored, so the selected wrapper keeps its original identity.
      /// </summary>
      private void SaveConfigAsNew(MeasureConfiguration measureConfig, string newName)
      {
         var selectedMeasureConfigurationName = SelectedMeasureConfiguration.Name;
         var selectedMeasureConfigurationModelGuid = SelectedMeasureConfiguration.Model.ID;
         SelectedMeasureConfiguration.Model.Name = newName;
         SelectedMeasureConfiguration.Model.ID = Guid.NewGuid();
         _measureConfigRepository.Save(measureConfig);
         SelectedMeasureConfiguration.Model.Name = selectedMeasureConfigurationName;
         SelectedMeasureConfiguration.Model.ID = selectedMeasureConfigurationModelGuid;
      }

      private ObservableCollection<MeasureConfigurationWrapper> GetConfigurations()
      {
         if (_measureConfigurations == null)
         {
            LoadConfigurations();
            SelectInitialConfigration();
            // Attached once per loaded collection, after the initial fill, so the
            // default-configuration add in LoadConfigurations does not trigger it.
            _measureConfigurations.CollectionChanged += (s, e) =>
            {
               DeleteConfigCommand.OnCanExecuteChanged();
            };
         }

         return _measureConfigurations;
      }

      private void LoadConfigurations()
      {
         // Every stored configuration is wrapped with the same display setting.
         var measureConfigurations = _measureConfigRepository.Get().Select(m => new MeasureConfigurationWrapper(m, _displayFullTextNoteSetting));
         _measureConfigurations = new ObservableCollection<MeasureConfigurationWrapper>(measureConfigurations);

         // An empty repository gets a "Default Configuration" that is saved immediately, so the
         // loaded list is never empty.
         if (MeasureConfigurations.Count == 0)
         {
            _measureConfigurations.Add(new MeasureConfigurationWrapper(_measureConfigurationFactory.Create("Default Configuration"), _displayFullTextNoteSetting));
            _measureConfigRepository.Save(MeasureConfigurations[0].Model);
         }
      }



      /// <summary>
      /// Static helper for callers without an instance; it always passes true as the display
      /// setting.
      /// </summary>
      public static void CreateDefaultConfig(IRepository<MeasureConfiguration> measureConfigRepository,IFactory<MeasureConfiguration, string> measureConfigurationFactory)
      {
         var measureConfigurationWrapper = new MeasureConfigurationWrapper(measureConfigurationFactory.Create("Default Configuration"),true);
         measureConfigRepository.Save(measureConfigurationWrapper.Model);
      }

      private void SelectInitialConfigration()
      {
         var initialMeasureConfig = _initialConfigProvider.Provide(MeasureConfigurations);
         // Falls back to the first entry when the provider returns null.
         SelectedMeasureConfiguration = initialMeasureConfig ?? MeasureConfigurations.FirstOrDefault();
      }

      public void UpdateSelectedMeasureConfigurationModelRulesOrder()
      {
         if (_treeViewModel.TreeNodeViewModel.TreeNodes.Count == 0)
         {
            return;
         }

         if (_selectedMeasureConfiguration == null)
         {
            return;
         }

         // Rules are flattened node by node, so the order of tree nodes becomes the order of rules
         // in the model.
         SelectedMeasureConfiguration.Model.Rules = _treeViewModel.TreeNodeViewModel.TreeNodes
            .SelectMany(d => ((MeasureRuleWrapper)d.Data).GetRules()).ToList();
      }

      private void AddNewConfig(MeasureConfiguration config)
      {
         // Any entry with the same name is removed first so the list holds one entry per name; the
         // new wrapper is appended and selected through Last.
         RemoveIfExists(config?.Name);
         MeasureConfigurations.Add(new MeasureConfigurationWrapper(config, _displayFullTextNoteSetting));
         SelectedMeasureConfiguration = MeasureConfigurations.Last();
      }

      private void RemoveIfExists(string name)
      {
         var measureConfigToRemove = MeasureConfigurations.FindAllExt(x => x.Name == name).FirstOrDefault();
         if (measureConfigToRemove != null)
         {
            _measureConfigurations.Remove(measureConfigToRemove);
         }
      }
      
      /// <summary>
      /// Appends " (n)" with n counting from 1 until the name is not in the given set; a free
      /// initial name is returned unchanged.
      /// </summary>
      public static string GetNonExestingName(string initialName, IEnumerable<string> availableNames)
      {
         HashSet<string> availableNamesSet = availableNames.ToHashSetExt();
         var configName = initialName;
         int i = 1;
         while (availableNamesSet.Contains(configName))
         {
            // Postfix increment, so the first candidate uses 1 and the next 2.
            configName = initialName + $" ({i++})";
         }
         return configName;
      }

      /// <summary>
      /// Settings and Rules are assigned from the source, not rebuilt, so the copy refers to
      /// whatever those properties hold on the source.
      /// </summary>
      private MeasureConfiguration Duplicate(MeasureConfiguration configToCopy, string configName)
      {
         var config = _measureConfigurationFactory.Create(configName);
         config.Name = configName;
         config.Version = configToCopy.Version;
         config.Settings = configToCopy.Settings;
         config.Rules = configToCopy.Rules;
         return config;
      }

      #region - Методы инициализации -

      /// <summary>
      /// Commands must exist before InitializeView, because the Loaded handler later assigns them
      /// to view controls.
      /// </summary>
      private void Initialize()
      {
         InitializeHanlders();
         InitializeCommands();
         SubscribeEvents();
         InitializeView();
      }

      private void InitializeHanlders()
      {
         // The setter always raises PropertyChanged, so assigning the same non-null value again
         // publishes the change event again; null is never published.
         this.PropertyChanged += (s,e)=>
         {
            if (e.PropertyName == nameof(SelectedMeasureConfiguration) && SelectedMeasureConfiguration != null)
               _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Publish(SelectedMeasureConfiguration);

         };
      }

      private void InitializeCommands()
      {
         SaveConfigCommand = new RelayCommand(ExecuteSaveConfigCommand);
         SaveAsConfigCommand = new RelayCommand(ExecuteSaveAsConfigCommand);
         DeleteConfigCommand = new RelayCommand(ExecuteDeleteConfigCommand, CanExecuteDeleteConfigCommand);
         RenameConfigCommand = new RelayCommand(ExecuteRenameConfigCommand);
         CreateNewConfigCommand = new RelayCommand(ExecuteCreateNewConfigCommand);
         OpenConfigSettingsCommand = new RelayCommand(ExecuteOpenConfigSettingsCommand);
      }

      private void SubscribeEvents()
      {
      }

      private void InitializeView()
      {
         InitializeButtons();
         SetTemplates();
         View.Loaded += View_Loaded;
      }

      private void SetTemplates()
      {
         View.cbConfigsA.ItemTemplate = (DataTemplate) View.Resources["ConfigurationItemTemplate"];
      }

      /// <summary>
      /// Bindings are built in code with this view model as source. The ItemsSource binding reads
      /// MeasureConfigurations, which triggers the first load. Selector.SelectedItem binds two-way
      /// by default, so picking an item in the combo runs the SelectedMeasureConfiguration setter.
      /// </summary>
      private void SetBindings()
      {
         var itemSourceBinding = new Binding();
         var selectedItemBinding = new Binding();

         itemSourceBinding.Source = this;
         selectedItemBinding.Source = this;

         itemSourceBinding.Path = new PropertyPath("MeasureConfigurations");
         selectedItemBinding.Path = new PropertyPath("SelectedMeasureConfiguration");

         View.cbConfigsA.SetBinding(ItemsControl.ItemsSourceProperty, itemSourceBinding);
         View.cbConfigsA.SetBinding(Selector.SelectedItemProperty, selectedItemBinding);
      }

      /// <summary>
      /// Each button or menu item gets its command here, after the view has loaded.
      /// </summary>
      private void SetCommands()
      {
         View.TreeConfigSaveAsMenuItem.Command = SaveAsConfigCommand;
         View.btSaveA.Command = SaveConfigCommand;
         View.TreeConfigDeleteMenuItem.Command = DeleteConfigCommand;
         View.TreeConfigRenameMenuItem.Command = RenameConfigCommand;
         View.btCommonSettings.Command = OpenConfigSettingsCommand;
         View.TreeConfigCreateNewMenuItem.Command = CreateNewConfigCommand;
      }
      
      /// <summary>
      /// These two controls are made visible unconditionally.
      /// </summary>
      private void InitializeButtons()
      {
         View.btCommonSettings.Visibility = System.Windows.Visibility.Visible;
         View.TreeConfigCreateNewMenuItem.Visibility = System.Windows.Visibility.Visible;
      }

      #endregion - Методы инициализации -

      #region - Методы представления -

      private void View_Loaded(System.Object sender, System.Windows.RoutedEventArgs e)
      {
         // Unsubscribing ensures bindings and commands are set only once, even if Loaded is raised
         // again.
         View.Loaded -= View_Loaded;

         SetBindings();
         SetCommands();
      }

      #endregion - Методы представления -
   }
}
