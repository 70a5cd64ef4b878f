/*
 * Sets whether the saw sits centered, left or right; each value carries a localized caption.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SawPlacement
    {
        [LocalizationKey("globalCaptionCenter", "Center")] Center,
        [LocalizationKey("globalCaptionLeft", "Left")] Left,
        [LocalizationKey("globalCaptionRight", "Right")] Right
    }
}
