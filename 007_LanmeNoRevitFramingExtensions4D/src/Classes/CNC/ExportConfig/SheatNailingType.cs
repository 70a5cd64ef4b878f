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
        SheatContour,
        // Names the CNC export uses for the same values.
        To4LayersBeams = Complete, WallSheat25mm = Complete, To5LayersBeams = SheatContour, StudsToFrameLayer = SheatContour
    }
}
