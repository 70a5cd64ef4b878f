/*
 * Selects which of two labels, OG or LS, top plate elements receive in machine export.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TopPlateType
    {
        [LocalizationKey("globalCaptionOG", "OG")]
        OG,
        [LocalizationKey("globalCaptionLS", "LS")]
        LS,
        // Names the CNC export uses for the same values.
        HorizontalStud = LS
    }
}
