/*
 * How many details a smart detail rule places along an axis and how far apart: a fixed number at
 * a fixed spacing (the default, at 0), a fixed number only, as many as a maximal spacing allows,
 * at a fixed spacing, or a fixed number placed relative to the host's length.
 * How a smart-detail rule spaces its details: a fixed number, a fixed maximal distance, both, a
 * fixed spacing, a number relative to the length, the integer-equal spacings, or one detail only.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LayoutRule
    {
        fixednumberAndfixeddistance,
        fixednumber,
        fixedmaxdistance,
        FixedSpacing,
        FixedNumberAndRelativeToLength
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
