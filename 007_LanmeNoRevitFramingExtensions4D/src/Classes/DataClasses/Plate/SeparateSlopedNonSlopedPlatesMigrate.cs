/*
 * Plates, top covers and bottom pads keep separate settings for sloped and non-sloped segments.
 * Each pair is built on first read: the non-sloped settings from the obsolete plate info, the
 * sloped ones as a copy of the non-sloped. Run right after deserialization, this builds both while
 * the obsolete info is still as saved, so later changes to one of the pair don't leak into the
 * other's first copy.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate
{
    public static class SeparateSlopedNonSlopedPlatesMigrate
    {
        public static void Migrate(TotalFrame frame)
        {
            Migrate(frame?.DefaultFrameInfo);
        }

        public static void Migrate(DefaultFrameInfo frameInfo)
        {
            if (frameInfo == null)
            {
                return;
            }

            try
            {
                // Each sloped getter first reads (and so builds) its non-sloped pair.
                _ = frameInfo.SlopedTopPlateSettings;
                _ = frameInfo.SlopedTopCoverSettings;
                _ = frameInfo.SlopedBottomPlateSettings;
                _ = frameInfo.SlopedBottomPadSettings;
            }
            catch
            {
            }
        }
    }
}
