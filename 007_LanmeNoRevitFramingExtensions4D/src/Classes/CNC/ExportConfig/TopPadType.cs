/*
 * Selects which of two labels, OG or LS, top pad elements receive in machine export.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TopPadType
    {
        [LocalizationKey("globalCaptionOG", "OG")]
        OG,
        [LocalizationKey("globalCaptionLS", "LS")]
        LS,
        // Names the CNC export uses for the same values.
        TopPlate = OG
    }
}
