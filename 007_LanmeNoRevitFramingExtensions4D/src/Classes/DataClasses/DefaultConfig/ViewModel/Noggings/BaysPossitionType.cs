/*
 * Chooses which sides of a frame bays apply to: both, start or end, or one of the L corner and L
 * butt connection variants, each with a localized caption.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum BaysPossitionType
    {
        [Localized("globalCaptionBaysPossitionTypeBoth", "Both")]
        BothSides =0,
        [Localized("globalCaptionBaysPossitionTypeStart", "Start")]
        StartSide = 1,
        [Localized("globalCaptionBaysPossitionTypeEnd", "End")]
        EndSide = 2,
        /// <summary>
        /// Corner options start here; the two L groups each offer a plain, inner and outer form,
        /// numbered 3 to 8.
        /// </summary>
        [Localized("globalCaptionLConnection", "L Corner")]
        LCorner=3,
        [Localized("globalCaptionLConnectionOuter", "L - Outer Corner")]
        LOuterCorner = 4,
        [Localized("globalCaptionLConnectionInner", "L - Inner Corner")]
        LInnerCorner = 5,
        [Localized("globalCaptionLButtConnection", "L Butt")]
        LButt = 6,
        [Localized("globalCaptionLButtConnectionInner", "L Butt - Inner Corner")]
        LButtInnerCorner = 7,
        [Localized("globalCaptionLButtConnectionOuter", "L Butt - Outer Corner")]
        LButtOuterCorner = 8,
    }
}
