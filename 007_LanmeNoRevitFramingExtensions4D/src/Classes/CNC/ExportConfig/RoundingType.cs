/*
 * Chooses how export values are rounded: by the default rule, up to the nearest larger number, or
 * down to the nearest smaller one.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum RoundingType
    {
        [LocalizationKey("globalCaptionDefault", "Default")]
        Default,
        [LocalizationKey("globalCaptionToNearestLargestNumber", "To Nearest Largest Number")]
        ToNearestLargest,
        [LocalizationKey("globalCaptionToNearestSmallestNumber", "To Nearest Smallest Number")]
        ToNearestSmallest,
        // Names the CNC export uses for the same values.
        Up = ToNearestLargest, Down = ToNearestSmallest
    }
}
