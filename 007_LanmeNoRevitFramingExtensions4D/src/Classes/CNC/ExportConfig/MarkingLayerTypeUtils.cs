/*
 * Extension methods turn each marking layer value into a localized caption and a position string.
 * Values without a case get fixed placeholder text instead of an exception.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public static class MarkingLayerTypeUtils
    {
        public static string GetCaption(this MarkingLayerType offsetType)
        {
            switch (offsetType)
            {
                // Each known layer looks up its caption by resource key and passes an English
                // fallback to the localization helper.
                case MarkingLayerType.VerticalNailers_Nr1: return FramingLocalizationUtils.GetString("globalCaptionCncVerticalNailers_Nr1", "Vertical Nailers");
                case MarkingLayerType.HorizontalNailers_Nr2: return FramingLocalizationUtils.GetString("globalCaptionCncHorizontalNailers_Nr2", "Horizontal Nailers");
                default: return "--No Translation--";
            }
        }

        public static string GetPossition(this MarkingLayerType offsetType)
        {
            switch (offsetType)
            {
                case MarkingLayerType.VerticalNailers_Nr1: return "1";
                case MarkingLayerType.HorizontalNailers_Nr2: return "2";

                // Unlisted values give a dash instead of a number.
                default: return "-";
            }
        }
    }
}
