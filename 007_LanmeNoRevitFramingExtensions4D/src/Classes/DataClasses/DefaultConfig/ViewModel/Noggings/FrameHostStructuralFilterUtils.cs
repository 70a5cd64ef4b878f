/*
 * Maps each structural filter value to a localized caption looked up by key through
 * FramingLocalizationUtils.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class FrameHostStructuralFilterUtils
    {
        public static string GetCaption(FrameHostStructuralFilter enu)
        {
            if (enu == FrameHostStructuralFilter.Always)
            {
                return FramingLocalizationUtils.GetString("globalCaptionAlways");
            }
            if (enu == FrameHostStructuralFilter.Structural)
            {
                return FramingLocalizationUtils.GetString("globalCaptionStructural");
            }
            if (enu == FrameHostStructuralFilter.NonStructutral)
            {
                return FramingLocalizationUtils.GetString("globalCaptionNonStructural");
            }
            // A value with no mapped key falls through to this fixed placeholder text instead of
            // throwing.
            return "-- No Translation --";
        }

    }
}
