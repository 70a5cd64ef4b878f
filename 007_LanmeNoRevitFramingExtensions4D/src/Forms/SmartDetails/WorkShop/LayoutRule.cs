/*
 * How a smart-detail rule spaces its details: a fixed number, a fixed maximal distance, both, a
 * fixed spacing, a number relative to the length, the integer-equal spacings, or one detail only.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LayoutRule
    {
        fixednumber,
        fixedmaxdistance,
        fixednumberAndfixeddistance,
        FixedSpacing,
        FixedNumberAndRelativeToLength,
        FixedSpacingMaxIntegerEqual,
        FixedSpacingMinIntegerEqual,
        MaximalSpacingIntegerEqual,
        RelativeSpacingIntegerEqual,
        SpacingIntegerEqual,
        Single
    }
}
