/*
 * Wraps one item of type T as a row for the export-configuration mapping lists. It holds the
 * configurations the user can choose from and the one currently chosen, both passed in through the
 * constructor. Setting IsSelected to true sends the item, cast to Element, through
 * ElementsSelectionChangedEvent on the shared event aggregator, which is how a parent view model
 * learns what to highlight. AssignedCncConfigByParam and MarkValue are read from the element each
 * time they are accessed. Nested rows go in SubItems, which the caller fills in, because both
 * constructors leave it null.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Prism.Events;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LanmeNo.CncWood.ExporterConfiguration.ExportConfigMapping
{
    public class ExportConfigMappingEntryViewModel<T> : BindableBase
    {
        private IEventAggregator _eventAggregator;
        public T E { get; set; }
        public List<T> SubElements { get; set; }
        private List<ExportConfiguration> _availableConfigurations;
        public List<ExportConfiguration> AvailableConfigurations
        {
            get => _availableConfigurations;
            set => SetProperty(ref _availableConfigurations, value);
        }

        private ExportConfiguration _currentConfig;
        public ExportConfiguration CurrentConfig
        {
            get => _currentConfig;
            set => SetProperty(ref _currentConfig, value);
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                if (value)
                {
                    try
                    {
                        // Only a true value publishes, as a one-item list, and clearing the flag
                        // sends nothing. With a null aggregator, as the flat mapping view model
                        // passes, nothing is published, and any exception from publishing is
                        // dropped.
                        _eventAggregator?.GetEvent<ElementsSelectionChangedEvent>().Publish(new List<Element>() { E as Element });
                    }
                    catch 
                    {
                    }
                }
            }
        }

        private ParamInfo _cncConfigParam;
        /// <summary>
        /// This is computed on each get and raises no change notification, so bindings keep the
        /// value they first read until they are refreshed.
        /// </summary>
        public object AssignedCncConfigByParam => _cncConfigParam[E as Element, false, false, false];

        public object MarkValue => (E as Element).GetFM_SortMark();

        private ObservableCollection<ExportConfigMappingEntryViewModel<T>> _subItems;
        public ObservableCollection<ExportConfigMappingEntryViewModel<T>> SubItems
        {
            get => _subItems;
            set
            {
                SetProperty(ref _subItems, value);
            }
        }

        public ExportConfigMappingEntryViewModel(IEventAggregator eventAggregator, T e, List<ExportConfiguration> availableConfigurations, ExportConfiguration currentConfiguration, ParamInfo cncConfigParam)
        {
            _eventAggregator = eventAggregator;
            E = e;
            AvailableConfigurations = availableConfigurations;
            CurrentConfig = currentConfiguration;
            _cncConfigParam = cncConfigParam;
        }

        public ExportConfigMappingEntryViewModel(IEventAggregator eventAggregator, ItemWithSubItems<T> e, List<ExportConfiguration> availableConfigurations, ExportConfiguration currentConfiguration, ParamInfo cncConfigParam)
        {
            _eventAggregator = eventAggregator;
            E = e.Item;
            // Keeps the raw sub-item list, while the matching row view models go into SubItems
            // separately.
            SubElements = e.SubItems;
            AvailableConfigurations = availableConfigurations;
            CurrentConfig = currentConfiguration;
            _cncConfigParam = cncConfigParam;
        }
    }
}
