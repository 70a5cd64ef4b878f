/*
 * Adds no members of its own, so all settings behavior comes from the inherited wrapper.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;
using LanmeNo.WorkshopDrawings.TextNote;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;

public class TextNoteGeneralSettingsViewModel : TextNoteGeneralSettingsWrapper
{
    /// <summary>
    /// Both arguments pass unchanged to the base constructor, which alone decides what the flag
    /// does.
    /// </summary>
    public TextNoteGeneralSettingsViewModel(TextNoteGeneralSettings model, bool displayFullTextNoteSetting) : base(model, displayFullTextNoteSetting)
    {
    }
}
