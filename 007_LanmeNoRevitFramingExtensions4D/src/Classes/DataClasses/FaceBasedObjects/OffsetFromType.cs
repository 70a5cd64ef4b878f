/*
 * Reference an offset is measured from, such as left, right, centre, faces, flanges or frame
 * sides.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    public enum OffsetFromType
    {
        [Localized("globalCaptionHoleOffsetRight", "Right")]
        FromRight = 0,
        [Localized("globalCaptionHoleOffsetCenter", "Center")]
        FromCenter = 1,
        [Localized("globalCaptionHoleOffsetLeft", "Left")]
        FromLeft = 2,
        [Localized("globalCaptionHoleOffsetLeftAndRight", "Left and Right")]
        FromLeftAndRight = 3,
        /// <summary>
        /// Only the first four members carry Localized captions; the members numbered 4 to 9 have
        /// none.
        /// </summary>
        FromClosedFace = 4,
        FromOpenFace = 5,
        FromExternalFlange = 6,
        FromInternalFlange = 7,
        FromFrameLeft = 8,
        FromFrameRight = 9,
    }
}
