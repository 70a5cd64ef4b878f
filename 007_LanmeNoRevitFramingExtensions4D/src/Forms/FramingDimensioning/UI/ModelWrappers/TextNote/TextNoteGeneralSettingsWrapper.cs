/*
 * Wraps a rule's text note settings for its settings panel: the chosen text note and tag types are
 * the model's, the types offered for them are filled in by the panel's view model from the
 * document. DisplayFullTextNoteSettings tells the panel whether to show every text note setting or
 * only those shared with the tags.
 */
using System.Collections.Generic;
using LanmeNo.Common.Model;
using LanmeNo.WorkshopDrawings.TextNote;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote
{
    public class TextNoteGeneralSettingsWrapper : Base.ModelWrapper<TextNoteGeneralSettings>
    {
        private List<DisplayModel> _textNoteTypes;
        private List<DisplayModel> _tagTypes;

        public TextNoteGeneralSettingsWrapper(TextNoteGeneralSettings model, bool displayFullTextNoteSettings) : base(model)
        {
            DisplayFullTextNoteSettings = displayFullTextNoteSettings;
        }

        public bool DisplayFullTextNoteSettings { get; private set; }

        public DisplayModel TextNoteType
        {
            get { return GetValue<DisplayModel>(); }
            set { SetValue(value); }
        }

        public DisplayModel TagType
        {
            get { return GetValue<DisplayModel>(); }
            set { SetValue(value); }
        }

        public List<DisplayModel> TextNoteTypes
        {
            get { return _textNoteTypes; }
            set
            {
                _textNoteTypes = value;
                OnPropertyChanged(nameof(TextNoteTypes));
            }
        }

        public List<DisplayModel> TagTypes
        {
            get { return _tagTypes; }
            set
            {
                _tagTypes = value;
                OnPropertyChanged(nameof(TagTypes));
            }
        }
    }
}
