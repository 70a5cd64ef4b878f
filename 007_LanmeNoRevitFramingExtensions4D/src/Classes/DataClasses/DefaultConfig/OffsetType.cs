/*
 * How an offset is measured: along the slope, vertically or horizontally; Invalid is first, so it
 * is the default, and it has no caption.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum OffsetType
    {
        Invalid,
        [Localized("globalCaptionOffsetCalculationTypeBySlope", "by Slope")]
        BySlope,
        [Localized("globalCaptionOffsetCalculationTypeByVertically", "Vertically")]
        Vertically,
        [Localized("globalCaptionOffsetCalculationTypeByHorizontally", "Horizontally")]
        Horizontally
    }
}
