/*
 * Sets the direction of a siding trimming cut; None shows a blank space as its fallback caption.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SidingTrimmingCutDirection
    {
        [LocalizationKey("globalCaptionNone", " ")]
        None,
        [LocalizationKey("globalCaptionBottomToTop", "Bottom to Top")]
        BottomToTop,
        [LocalizationKey("globalCaptionTopToBottom", "Top to Bottom")]
        TopToBottom,
        // Names the CNC export uses for the same values.
        Up = BottomToTop, Bottom = TopToBottom
    }
}
