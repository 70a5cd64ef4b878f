/*
 * Where noggings are placed diagonally or parallel to sloped plates, with localized captions;
 * values are implicit, so None is 0 and the default.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum DiagonalNoggingPlacementType
    {

        
        [Localized("globalCaptionDiagonalNoggingPlacementNone", "None")]
        None,
        [Localized("globalCaptionDiagonalNoggingPlacementAll", "Place diagonally on all segments")]
        All,
        /// <summary>
        /// Unlike the other options, this one places noggings parallel to sloped top or bottom
        /// plates or joists.
        /// </summary>
        [Localized("globalCaptionDiagonalNoggingPlacementOnlySloped", "Place parallel to top/bottom sloped plates/joists")]
        OnlySloped,
        [Localized("globalCaptionDiagonalNoggingPlacementOnlyHorizontal", "Place diagonally only on horizontal segments")]
        OnlyHorizontal,
    }
}
