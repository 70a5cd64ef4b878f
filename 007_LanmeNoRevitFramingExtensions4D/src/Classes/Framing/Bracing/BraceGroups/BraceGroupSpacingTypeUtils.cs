/*
 * What a brace group's spacing type means for its layout. The types that size the diagonals from
 * the group's length (maximal spacing, fixed angle, fixed number with calculated spacing) fill the
 * group to its end; the others (fixed spacing, fixed number) may leave a gap at the end, which an
 * added last diagonal closes. Written from BraceGroupWarren and BraceGroupSettingsVM.
 */
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public static class BraceGroupSpacingTypeUtils
    {
        public static bool IsFillToEnd(this BraceGroupSpacingType spacingType)
        {
            return spacingType == BraceGroupSpacingType.MaximalSpacing || spacingType == BraceGroupSpacingType.FixedAngle ||
                   spacingType == BraceGroupSpacingType.FixedNumberCalculatedSpacing;
        }

        public static bool IsValidForAddLastDiagonal(this BraceGroupSpacingType spacingType)
        {
            return !IsFillToEnd(spacingType);
        }

        public static string GetCaption(BraceGroupSpacingType spacingType)
        {
            switch (spacingType)
            {
                case BraceGroupSpacingType.FixedSpacing:
                    return Localization.GetString("globalCaptionFixedSpacing", "Fixed Spacing");
                case BraceGroupSpacingType.MaximalSpacing:
                    return Localization.GetString("globalCaptionMaximalSpacing", "Maximal Spacing");
                case BraceGroupSpacingType.FixedAngle:
                    return Localization.GetString("globalCaptionFixedAngle", "Fixed Angle");
                case BraceGroupSpacingType.FixedNumber:
                    return Localization.GetString("globalCaptionFixedNumberFixedSpacing", "Fixed Number, Fixed Spacing");
                case BraceGroupSpacingType.FixedNumberCalculatedSpacing:
                    return Localization.GetString("globalCaptionCalculatedSpacing", "Calculated Spacing");
                default:
                    return spacingType.ToString();
            }
        }
    }
}
