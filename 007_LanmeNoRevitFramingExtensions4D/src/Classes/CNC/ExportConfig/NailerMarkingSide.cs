/*
 * Selects on which side of a nailer markings go; Both is the first member and so the enum's
 * default value, with each caption localized.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum NailerMarkingSide
    {
        [Localized("globalCaptionBoth", "Both")]
        Both,
        [Localized("globalCaptionLeft", "Left")]
        Left,
        [Localized("globalCaptionRight", "Right")]
        Right,
        [Localized("globalCaptionBottom", "Bottom")]
        Bottom,
        [Localized("globalCaptionTop", "Top")]
        Top,
        // Names the CNC export uses for the same values.
        Front = Bottom, Back = Top
    }
}
