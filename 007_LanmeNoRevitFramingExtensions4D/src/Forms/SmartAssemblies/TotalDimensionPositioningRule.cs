/*
 * Picks the corner for total dimensions: top-left, which is 0 and so the default, or bottom-right.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public enum TotalDimensionPositioningRule
    {
        [LocalizationKey("globalTopLeft", "Top-Left")]
        TopLeft,
        [LocalizationKey("globalBottomRightRule", "Bottom-Right")]
        BottomRight
    }
}
