/*
 * Selects which of two labels, UG or LS, bottom plate elements receive in machine export.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum BottomPlateType
    {
        [LocalizationKey("globalCaptionUG", "UG")]
        UG,
        [LocalizationKey("globalCaptionLS", "LS")]
        LS,
        // Names the CNC export uses for the same values.
        HorizontalStud = LS
    }
}
