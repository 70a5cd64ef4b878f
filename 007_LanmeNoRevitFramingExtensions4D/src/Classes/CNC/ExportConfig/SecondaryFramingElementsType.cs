/*
 * Selects the label, PLx/SLx or LS, that secondary framing elements receive in export.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SecondaryFramingElementsType
    {
        [LocalizationKey("globalCaptionPlxSlx", "PLx/SLx")]
        PLxSlx,
        [LocalizationKey("globalCaptionLS", "LS")]
        LS,
        // Names the CNC export uses for the same values.
        AsStud = LS
    }
}
