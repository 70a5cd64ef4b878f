/*
 * A localized yes or no setting for BTL marking text.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public enum BtlMarkingTextYesNo
    {
        [LocalizationKey("globalCaptionYes", "Yes")]Yes,
        [LocalizationKey("globalCaptionNo", "No")]No
    }
}
