/*
 * Vertical anchor for BTL marking text: top, center or below, each with a localized caption.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public enum BtlMarkingVerticalPosition
    {
        [LocalizationKey("globalCaptionTop", "Top")]Top,
        [LocalizationKey("globalCaptionCenter", "Center")]Center,
        [LocalizationKey("globalCaptionBelow", "Below")]Below
    }
}
