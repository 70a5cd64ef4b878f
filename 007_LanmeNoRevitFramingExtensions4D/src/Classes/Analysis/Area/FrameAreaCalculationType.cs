/*
 * Lists the three ways a framing area can be measured; each member carries a localization key and
 * a fallback caption for display in the interface.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public enum FrameAreaCalculationType
    {
        [LocalizationKey("globalCaptionFramingAreaIncludingOpenings", "Framing Area including Openings")]
        AreaIncludingOpenings,
        [LocalizationKey("globalCaptionFramingAreaExcludingOpenings", "Framing Area minus area of Openings")]
        AreaExcludingOpenings,
        [LocalizationKey("globalCaptionFramingAreaLengthByHeight", "Maximal Length x Maximal Height")]
        AreaByLengthAndHeight
    }
}
