using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;

namespace LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers
{
    public partial class MeasureRuleWrapper
    {
        private MainTextNoteSettingsWrapper _generalTextNoteSettings;

        /// <summary>The rule-wide text note settings, shown in full or short as the window was opened.</summary>
        public MainTextNoteSettingsWrapper GeneralTextNoteSettings =>
            _generalTextNoteSettings ??= new MainTextNoteSettingsWrapper(Model.GeneralTextNoteSettings, _displayFullTextNoteSettings);
    }
}
