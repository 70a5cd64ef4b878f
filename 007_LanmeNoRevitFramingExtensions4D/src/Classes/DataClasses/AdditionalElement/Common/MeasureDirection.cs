/*
 * Reference from which an additional element's position is measured: a selected stud, the wall
 * start or end, an inserted point, or a selected main frame stud.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public enum MeasureDirection
    {
        [Localized("globalCaptionFromSelectedStud", "From Selected Stud")]
        FromSelected,
        [Localized("globalCaptionFromWallStart", "From Start of Wall")]
        FromStart,
        [Localized("globalCaptionFromWallEnd", "From End of Wall")]
        FromEnd,
        /// <summary>
        /// This member has no Localized attribute, unlike the others.
        /// </summary>
        FromInsertedPoint,
        [Localized("globalCaptionFromSelectedExternalStud", "From Selected Main Frame Stud")]
        FromSelectedExternal,
        FromSelectedFromThisFrame
    }
}
