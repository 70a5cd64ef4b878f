/*
 * Older configurations kept the text note switch and tag type on each view's details; newer ones
 * keep them rule-wide in GeneralTextNoteSettings. Before a configuration is used to dimension a
 * view, each rule takes a tag type left on its view details into the rule-wide settings, and then
 * the rule-wide switches are copied back onto every view's details, which the measurer reads.
 */
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public partial class MeasureConfiguration
    {
        public void MigrateCreateTextNotesTagsFromOldToNew()
        {
            foreach (var rule in Rules)
            {
                // A rule without rule-wide settings or view details has nothing to move.
                if (rule?.GeneralTextNoteSettings?.TextNoteSettings == null || rule.MeasureDetails == null)
                {
                    continue;
                }

                rule.SetupTagTypes();
                rule.SetupTextNoteSettings();
            }
        }
    }
}
