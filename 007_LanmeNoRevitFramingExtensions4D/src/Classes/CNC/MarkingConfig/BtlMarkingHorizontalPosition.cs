/*
 * Horizontal anchor for BTL marking text: left, center or right, each with a localized caption.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public enum BtlMarkingHorizontalPosition
    {
        [LocalizationKey("globalCaptionLeft", "Left")]Left,
        [LocalizationKey("globalCaptionCenter", "Center")]Center,
        [LocalizationKey("globalCaptionRight", "Right")]Right
    }
}
