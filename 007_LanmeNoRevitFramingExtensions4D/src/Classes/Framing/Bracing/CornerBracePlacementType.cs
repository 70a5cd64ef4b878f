/*
 * Two ways to place a corner brace: by offsets at both ends, or by a fixed angle, which is shown
 * for FixedSlope.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public enum CornerBracePlacementType
    {
        [Localized("globalCaptionBraceBothEndsByOffsets", "by Offsets")]
        BothEndsByOffsets = 0,
        [Localized("globalCaptionFixedAngle", "by Fixed Angle")]
        FixedSlope = 1,
    }
}
