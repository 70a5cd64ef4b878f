/*
 * The rule-wide text note settings of a dimensioning rule.
 */
namespace LanmeNo.WorkshopDrawings.TextNote
{
    public class MainTextNoteSettings
    {
        public TextNoteGeneralSettingsBase TextNoteSettings { get; set; } = new TextNoteGeneralSettingsBase();
    }
}
