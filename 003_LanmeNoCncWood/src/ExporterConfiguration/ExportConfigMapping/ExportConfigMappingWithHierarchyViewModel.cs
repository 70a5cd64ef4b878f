/*
 * Drives the hierarchical mapping dialog, where each top-level item and each of its sub-items
 * becomes a row sharing one configuration list and one preselected configuration. Rows are built
 * with the same event aggregator this view model subscribes to, so selecting any row publishes its
 * element and replaces the list used for highlighting. Configurations are loaded in ViewLoaded,
 * which must run before Items exists. A default configuration is created and persisted when the
 * repository holds none, and the file's default is preselected when it is found. Highlighting
 * selects the last published elements in Revit and refreshes the active view.
 */
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Prism.Events;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LanmeNo.CncWood.ExporterConfiguration.ExportConfigMapping
{
    public class ExportConfigMappingWithHierarchyViewModel<T> : ViewModelBaseWithUIValidation
    {
        private List<ItemWithSubItems<T>> _elements;
        private List<Element> _selectedElementsForHighlight;
        private System.Collections.ObjectModel.ObservableCollection<ExportConfigMappingEntryViewModel<T>> _items;
        public System.Collections.ObjectModel.ObservableCollection<ExportConfigMappingEntryViewModel<T>> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private bool _anySelected;
        public bool AnySelected
        {
            get => _anySelected;
            set => SetProperty(ref _anySelected, value);
        }

        private LanmeNo.BimCore.Models.Parameters.ParamInfo _configurationParameter;

        private IEventAggregator _eventAggregator;

        private LanmeNo.ElementExtentions.DocumentContainer _docH;
        private string _cncExportConfigurationParameterName;

        public ICommand HighlightElementsCommand { get; private set; }
        public ICommand OkCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }

        public ExportConfigMappingWithHierarchyViewModel(IEventAggregator eventAggregator, LanmeNo.ElementExtentions.DocumentContainer docH, List<ItemWithSubItems<T>> elements, string cncExportConfigurationParameterName)
        {
            _eventAggregator = eventAggregator;
            _docH = docH;
            _elements = elements;
            _cncExportConfigurationParameterName = cncExportConfigurationParameterName;
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            HighlightElementsCommand = new RelayCommand(ExecuteHighlightElementsCommand);
            // eventAggregator must not be null. The subscription is made here so that selections
            // from the rows created later in ViewLoaded are already received.
            _eventAggregator.GetEvent<ElementsSelectionChangedEvent>().Subscribe(ElementsSelectionChanged);
        }

        private void ElementsSelectionChanged(IEnumerable<Element> items)
        {
            // Each published list replaces the previous one. Rows only publish when selected, so
            // deselecting a row leaves the last selection in place.
            _selectedElementsForHighlight = items?.ToList();

            // A null list counts as nothing selected; otherwise AnySelected is the negation of
            // IsNullOrEmptyIList.
            AnySelected = !(_selectedElementsForHighlight?.IsNullOrEmptyIList() ?? true);
        }


        public override void ViewLoaded()
        {
            _configurationParameter = new LanmeNo.BimCore.Models.Parameters.ParamInfo(new LanmeNo.BimCore.Services.Parameters.ParameterValues.String.StringByParamValueProvider(new LanmeNo.BimCore.Services.Parameters.ParameterInstanceOrTypeByParameterNameProvider(_cncExportConfigurationParameterName)));

            var configRep = new ExportConfigRepository(Core.GetActiveConfigurationsLocation());
            var configurations = configRep.GetConfigBaseInfo();
            // A default is created only for an empty, non-null collection, because null == 0 is
            // false.
            if (configRep.Configurations?.Count() == 0)
            {
                var defaultConfig = new ExportConfiguration() { IsPredefinedConfig = true, ConfigurationName = "Default Configuration" };
                defaultConfig.Persist("Default Configuration");
                configurations.Add(defaultConfig);
            }
            // For example, with configurations A and B and a file default matching B's GUID, every
            // row starts on B; with no match, every row starts on A.
            var currentConfiguration = configurations.FirstOrDefault();
            var configurationDefForTheFile = configRep.GetDefaultConfig()?.Item;
            if (configurationDefForTheFile != null && configurations.Any(x => x.GUID == configurationDefForTheFile.GUID))
                currentConfiguration = configurations.Find(x => x.GUID == configurationDefForTheFile.GUID);
            var itemsList = new List<ExportConfigMappingEntryViewModel<T>>();
            foreach (var element in _elements)
            {
                // Uses the ItemWithSubItems constructor, so the row also keeps the raw sub-items
                // in SubElements.
                var itemToAdd = new ExportConfigMappingEntryViewModel<T>(_eventAggregator, element, configurations, currentConfiguration, _configurationParameter);
                var subE = new List<ExportConfigMappingEntryViewModel<T>>();
                // element.SubItems must be non-null. Sub-rows are built with the T constructor and
                // get no SubItems of their own, so the tree is two levels deep.
                foreach (var subElement in element.SubItems)
                    subE.Add(new ExportConfigMappingEntryViewModel<T>(_eventAggregator, subElement, configurations, currentConfiguration, _configurationParameter));
                itemToAdd.SubItems = new ObservableCollection<ExportConfigMappingEntryViewModel<T>>(subE);
                itemsList.Add(itemToAdd);
            }

            Items = new System.Collections.ObjectModel.ObservableCollection<ExportConfigMappingEntryViewModel<T>>(itemsList);
        }

        private bool CanExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                return !_uiErrors.Any() && !(_selectedElementsForHighlight?.IsNullOrEmptyIList() ?? true);
            }
            catch
            {

            }
            return false;
        }

        private void ExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                // Does nothing when no selection has been published, and exceptions from selecting
                // or regenerating are discarded.
                if (!(_selectedElementsForHighlight?.IsNullOrEmptyIList() ?? true))
                {
                    LanmeNo.ElementUtils.ViewUtils.ShowAndSelectElements(_selectedElementsForHighlight);
                    _docH.RegenerateWithRefreshActiveView();
                }
            }
            catch
            {
            }

        }

        private bool CanExecuteOkCommand(object obj)
        {
            return !_uiErrors.Any();
        }

        private void ExecuteOkCommand(object obj)
        {
            // Only OK sets VmResult, and closing passes false and leaves it unchanged.
            this.VmResult = ViewModelResult.Ok;
            CloseView(true);
        }

        private void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }
    }
}
