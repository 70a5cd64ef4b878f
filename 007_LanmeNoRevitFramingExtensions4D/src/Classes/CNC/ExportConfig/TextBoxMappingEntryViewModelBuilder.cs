/*
 * Builds the rows of a mapping editor, each with the editor's column captions.
 */
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Holds the event aggregator and the two column captions given at construction and hands the
    /// same values to every row it builds, so all rows of one editor share them.
    /// </summary>
    public class TextBoxMappingEntryViewModelBuilder
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly string _sourceCaption;
        private readonly string _targetCaption;

        public TextBoxMappingEntryViewModelBuilder(IEventAggregator eventAggregator, string sourceCaption, string targetCaption)
        {
            _eventAggregator = eventAggregator;
            _sourceCaption = sourceCaption;
            _targetCaption = targetCaption;
        }

        /// <summary>
        /// A null or empty uid makes the row's constructor give it a new Guid; any other uid is
        /// kept as given.
        /// </summary>
        public TextBoxMappingEntryViewModel Build(string uid, string source, string target) =>
            new TextBoxMappingEntryViewModel(_eventAggregator, uid, source, target, _sourceCaption, _targetCaption);
    }
}
