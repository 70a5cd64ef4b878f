/*
 * A two-column mapping editor (source text to target text): its rows, the builder of new rows and
 * the labels of the two columns.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LanmeNo.Wpf.Extensions.Base;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Is made only through Create, since the constructor is private. It keeps the builder for
    /// making further rows and puts the given rows into an observable collection, so added or
    /// removed rows raise collection change notices. Only the two labels raise property change
    /// notices, and Items itself is never replaced.
    /// </summary>
    public class TextBoxMappingViewModel : BindableBase
    {
        private string _labelSource;
        private string _labelTarget;

        private TextBoxMappingViewModel(IEventAggregator eventAggregator, TextBoxMappingEntryViewModelBuilder itemBuilder, IEnumerable<TextBoxMappingEntryViewModel> items)
        {
            EventAggregator = eventAggregator;
            ItemBuilder = itemBuilder;
            // A null items sequence gives an empty collection instead of failing; the collection
            // holds the same row objects, so edits to a row show wherever else it is held.
            Items = new ObservableCollection<TextBoxMappingEntryViewModel>(items ?? new List<TextBoxMappingEntryViewModel>());
        }

        public IEventAggregator EventAggregator { get; }

        public TextBoxMappingEntryViewModelBuilder ItemBuilder { get; }

        public ObservableCollection<TextBoxMappingEntryViewModel> Items { get; }

        public string LabelSource
        {
            get => _labelSource;
            set => SetProperty(ref _labelSource, value);
        }

        public string LabelTarget
        {
            get => _labelTarget;
            set => SetProperty(ref _labelTarget, value);
        }

        public static TextBoxMappingViewModel Create(IEventAggregator eventAggregator, TextBoxMappingEntryViewModelBuilder itemBuilder, IEnumerable<TextBoxMappingEntryViewModel> items) =>
            new TextBoxMappingViewModel(eventAggregator, itemBuilder, items);
    }
}
