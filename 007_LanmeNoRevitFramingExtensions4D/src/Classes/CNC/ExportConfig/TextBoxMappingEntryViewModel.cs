/*
 * One row of a two-column mapping editor: a source text (a Revit parameter name) and the target
 * text it maps to, under the captions of the two columns.
 */
using System;
using LanmeNo.Wpf.Extensions.Base;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class TextBoxMappingEntryViewModel : BindableBase
    {
        private string _source;
        private string _target;

        public TextBoxMappingEntryViewModel(IEventAggregator eventAggregator, string uid, string source, string target, string sourceCaption = null, string targetCaption = null)
        {
            EventAggregator = eventAggregator;
            Uid = string.IsNullOrEmpty(uid) ? Guid.NewGuid().ToString() : uid;
            _source = source;
            _target = target;
            SourceCaption = sourceCaption;
            TargetCaption = targetCaption;
        }

        public IEventAggregator EventAggregator { get; }

        public string Uid { get; }

        public string SourceCaption { get; }

        public string TargetCaption { get; }

        public string Source
        {
            get => _source;
            set => SetProperty(ref _source, value);
        }

        public string Target
        {
            get => _target;
            set => SetProperty(ref _target, value);
        }

        /// <summary>A blank row with a new id.</summary>
        public static TextBoxMappingEntryViewModel Empty(IEventAggregator eventAggregator) =>
            new TextBoxMappingEntryViewModel(eventAggregator, null, string.Empty, string.Empty);
    }
}
