/*
 * Filters one host's openings by per-category minimum sizes. The opening's category picks one of
 * four thresholds, and the opening is removed when its width or its height is below that
 * threshold. The list passed in is modified in place and then returned.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class FrameOpeningLimitSettings
    {
        public double MinimumWindowSize { get; set; }

        public double MinimumDoorSize { get; set; }

        public double MinimumGenericOpeningSize { get; set; }

        public double MinimumSystemOpeningSize { get; set; }

        public bool EnablePartialOpeningAnalysis { get; set; }
        public List<FrameOpening> Filter(List<FrameOpening> singleFrameHostOpenings)
        {
            try
            {
                // Null openings and openings without OpeningInfo are kept, and any exception is
                // swallowed so the list is returned as it stands.
                singleFrameHostOpenings.RemoveAll(fOpening => fOpening?.OpeningInfo != null && !PassesMinSize(fOpening, GetMinimumSizeSetting(fOpening.OpeningInfo.CategoryOfOpening)));

            }
            catch { }
            return singleFrameHostOpenings;
        }

        private bool PassesMinSize(FrameOpening fOpening, double minSize)
        {
            try
            {
                if (fOpening?.OpeningInfo != null)
                    return DoubleUtilities.IsMoreOrEqual(fOpening.OpeningInfo.Width, minSize) && DoubleUtilities.IsMoreOrEqual(fOpening.OpeningInfo.Height, minSize);
            }
            catch { }
            // Missing info or an exception counts as passing, so the opening is kept.
            return true;
        }

        private double GetMinimumSizeSetting(BuiltInCategory bic)
        {
            switch (bic)
            {
                case BuiltInCategory.OST_GenericModel:
                    return MinimumGenericOpeningSize;
                case BuiltInCategory.OST_Doors:
                    return MinimumDoorSize;
                case BuiltInCategory.OST_Windows:
                    return MinimumWindowSize;
                // Every category other than the three listed uses the system opening minimum.
                default:
                    return MinimumSystemOpeningSize;
            }
        }
    }
}
