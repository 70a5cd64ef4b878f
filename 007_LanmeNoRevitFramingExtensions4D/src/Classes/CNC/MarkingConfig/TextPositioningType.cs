/*
 * Sets where text sits along an element: start, end, both ends or center; the Both member is
 * captioned Both Ends.
 */
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public enum TextPositioningType
    {
        [Localized("globalCaptionStart", "Start")]
        Start,
        [Localized("globalCaptionEnd", "End")]
        End,
        [Localized("globalCaptionBoth", "Both Ends")]
        Both,
        [Localized("globalCaptionCenter", "Center")]
        Center
    }
}
