/*
 * The rule-wide text note settings of a dimensioning rule.
 */
namespace LanmeNo.WorkshopDrawings.TextNote
{
    public class MainTextNoteSettings
    {
        public TextNoteGeneralSettings TextNoteSettings { get; set; } = new TextNoteGeneralSettings();
    }
}
