/*
 * The rule-wide text note settings as the dimensioning configuration stores and edits them: those
 * shared with the tags (TextNoteGeneralSettingsBase) and the text note type the notes are drawn
 * with. A text note type with the "-1" id stands for none chosen.
 */
using LanmeNo.Common.Model;

namespace LanmeNo.WorkshopDrawings.TextNote
{
    public class TextNoteGeneralSettings : TextNoteGeneralSettingsBase
    {
        public DisplayModel TextNoteType { get; set; } = DisplayModel.GetNone();
    }
}
