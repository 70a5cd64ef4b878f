/*
 * Options for cutting and joining geometry, shown with localized captions.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public enum GeometryCutJoinType
    {
        /// <summary>
        /// Invalid is 0 with no caption, so an unset value differs from None (1), which a user can
        /// choose.
        /// </summary>
        Invalid = 0,
        [LocalizationKey("globalCaptionNone", "None")]
        None = 1,
        [LocalizationKey("globalCaptionCut", "Cut")]
        Cut = 2,
        [LocalizationKey("labelJoin", "Join")]
        Join = 3,
        [LocalizationKey("labelJoinAndCut", "Join & Cut")]
        JoinAnCut = 4,
    }
}
