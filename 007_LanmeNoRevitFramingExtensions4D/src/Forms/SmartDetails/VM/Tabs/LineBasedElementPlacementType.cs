/*
 * Orientation for line-based elements; Horizontal is 0 and so is the default value.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public enum LineBasedElementPlacementType
    {
        [LocalizationKey("labelHorizontal", "Horizontal")]
        Horizontal = 0,
        [LocalizationKey("labelVertical", "Vertical")]
        Vertical = 1
    }
}
