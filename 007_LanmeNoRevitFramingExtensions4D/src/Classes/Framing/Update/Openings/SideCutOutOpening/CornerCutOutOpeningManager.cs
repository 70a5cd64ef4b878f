/*
 * Tells whether the leftmost or rightmost top/bottom profile segment is cut at its outer end by a
 * corner opening; a null segment counts as not cut.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    public class CornerCutOutOpeningManager
    {
        public static bool IsMostLeftTopBottomProfileCutByCornerOpening(ProfileSegment mostLeftSegment)
        {
            return mostLeftSegment != null && mostLeftSegment.StartIsCuttedByOpening;
        }

        public static bool IsMostRightTopBottomProfileCutByCornerOpening(ProfileSegment mostRightSegment)
        {
            return mostRightSegment != null && mostRightSegment.EndIsCuttedByOpening;
        }

        public static bool IsInsideFrameTODO()
        {
            return true;
        }
    }
}
