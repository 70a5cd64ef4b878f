/*
 * Wraps a rule's rule-wide text note settings; a change of the inner settings is told on as a
 * change of this wrapper.
 */
using LanmeNo.WorkshopDrawings.TextNote;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote
{
    public class MainTextNoteSettingsWrapper : Base.ModelWrapper<MainTextNoteSettings>
    {
        public MainTextNoteSettingsWrapper(MainTextNoteSettings model, bool displayFullTextNoteSettings) : base(model)
        {
            InitializeComplex(displayFullTextNoteSettings);
        }

        public TextNoteGeneralSettingsWrapper TextNoteSettings { get; private set; }

        private void InitializeComplex(bool displayFullTextNoteSettings)
        {
            TextNoteSettings = new TextNoteGeneralSettingsWrapper(Model.TextNoteSettings, displayFullTextNoteSettings);

            RegisterComplex<TextNoteGeneralSettings>(TextNoteSettings);
        }
    }
}
