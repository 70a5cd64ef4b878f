/*
 * Vertical justification choices for a beam, with LocalizationKey captions; only Top is numbered
 * explicitly, so Center, Origin and Bottom take 1, 2 and 3.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum BeamZJustification
    {
        [LocalizationKey("globalCaptionTop", "Top")]
        Top = 0,
        [LocalizationKey("globalCaptionCenter", "Center")]
        Center,
        [LocalizationKey("globalCaptionOrigin", "Origin")]
        Origin,
        [LocalizationKey("globalCaptionBottom", "Bottom")]
        Bottom,
    }
}
