/*
 * Settings shared by the text notes and tags of a dimensioning rule: whether text notes and tags
 * are created and which tag type is used. A tag type with the "-1" id stands for none chosen.
 */
using LanmeNo.Common.Model;

namespace LanmeNo.WorkshopDrawings.TextNote
{
    public class TextNoteGeneralSettingsBase
    {
        public bool CreateTextNotes { get; set; }

        public bool CreateTags { get; set; }

        public DisplayModel TagType { get; set; } = DisplayModel.GetNone();

        /// <summary>
        /// Takes over the tag type that older configurations stored per view; a missing one
        /// changes nothing.
        /// </summary>
        public void ImportTagTypeFromOldConfigs(DisplayModel tagType)
        {
            if (tagType != null)
            {
                TagType = tagType;
            }
        }
    }
}
