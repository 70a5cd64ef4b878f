/*
 * Chooses which documents are considered: linked and current together, linked only, or current
 * only. Value 0, the default, means both.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public enum DocumentsType
    {
        [LocalizationKey("cLabelLinkedAndCurrentDocuments", "Linked and Current Documents")]
        LikedAndCurrentDocuments = 0,
        [LocalizationKey("cLabelLinkedDocuments", "Linked Documents")]
        LinkedDocuments = 1,
        [LocalizationKey("cLabelCurrentDocument", "Current Document")]
        CurrentDocument = 2,
    }
}
