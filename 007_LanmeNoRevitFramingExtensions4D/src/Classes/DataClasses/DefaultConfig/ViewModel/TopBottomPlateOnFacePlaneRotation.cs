/*
 * Which plates the on-face plane rotation applies to: bottom, top, both or none, numbered 0 to 3
 * with localized captions.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum TopBottomPlateOnFacePlaneRotation
    {
        [Localized("globalCaptionBottom", "Bottom")]
        BottomPlate = 0,
        [Localized("globalCaptionTop", "Top")]
        TopPlate = 1,
        [Localized("globalCaptionTopBottom", "Top and Bottom")]
        TopAndBottomPlate = 2,
        [Localized("globalCaptionNone", "None")]
        None = 3,
    }
}
