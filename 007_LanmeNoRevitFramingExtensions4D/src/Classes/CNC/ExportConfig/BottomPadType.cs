/*
 * Selects which of two labels, UG or LS, bottom pad elements receive in machine export.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum BottomPadType
    {
        [LocalizationKey("globalCaptionUG", "UG")]
        UG,
        [LocalizationKey("globalCaptionLS", "LS")]
        LS,
        // Names the CNC export uses for the same values.
        BottomPlate = UG
    }
}
