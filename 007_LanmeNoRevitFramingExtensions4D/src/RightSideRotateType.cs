/*
 * Right-side rotation choices, each with a LocalizationKey giving a resource key and English
 * fallback text.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public enum RightSideRotateType
    {
        [LocalizationKey("globalCaptionNone", "None", "", null)]
        None = 0,
        [LocalizationKey("globalCaptionRotate", "Rotate", "", null)]
        Rotate = 1,
        [LocalizationKey("globalCaptionFlip", "Flip", "", null)]
        Flip = 2,
        [LocalizationKey("globalCaptionDoNotRotate", "Do Not Rotate", "", null)]
        DoNotRotate = 3
    }
}
