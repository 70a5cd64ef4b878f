/*
 * Selects the export operation, KB, MP or BOZ, used for overlapping round holes; captions are
 * looked up by localization key.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum RoundOvelappingHolesOperationType
    {
        [LocalizationKey("globalCaptionKB", "KB")]
        KB,
        [LocalizationKey("globalCaptionMP", "MP")]
        MP,
        [LocalizationKey("globalCaptionBoZ", "BOZ")]
        BOZ,
        // Names the CNC export uses for the same values.
        OnlyMostInner = KB, OnlyMostOuter = MP
    }
}
