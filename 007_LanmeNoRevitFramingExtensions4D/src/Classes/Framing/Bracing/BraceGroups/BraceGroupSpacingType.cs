/*
 * How braces in a group are spaced: fixed spacing, maximal spacing, fixed angle, fixed count, or
 * fixed count with calculated spacing.
 */
using Autodesk.Revit.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public enum BraceGroupSpacingType
    {
        FixedSpacing = 0,
        MaximalSpacing = 1,
        FixedAngle = 2,
        FixedNumber=3,
        FixedNumberCalculatedSpacing=4,
    }
}
