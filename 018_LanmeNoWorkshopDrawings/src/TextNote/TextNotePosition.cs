/*
 * Options for where a text note sits relative to a dimension line; each value has a localization
 * key and a default label.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.WorkshopDrawings.TextNote
{
    public enum TextNotePosition
    {
        [LocalizationKey("labelCenterOfDimensionLine", "Center of Dimension Line.")]
        CenterToLine,
        [LocalizationKey("labelAlignedWithDimensionText", "Aligned with Dimension Text.")]
        AboveLine,
    }
}
