/*
 * Selects sheathing nailing coverage: none, the complete sheet, or only its contour; captions come
 * from localization keys.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SheatNailingType
    {
        [LocalizationKey("globalCaptionNone", "None")]
        None,
        [LocalizationKey("globalCaptionComlete", "Complete")]
        Complete,
        [LocalizationKey("globalCaptionContour", "Contour")]
        SheatContour
    }
}
