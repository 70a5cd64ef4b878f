/*
 * How many details a smart detail rule places along an axis and how far apart: a fixed number at
 * a fixed spacing (the default, at 0), a fixed number only, as many as a maximal spacing allows,
 * at a fixed spacing, or a fixed number placed relative to the host's length; after them the
 * integer-equal spacings and a single detail, which 008's layouter reads.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LayoutRule
    {
        fixednumberAndfixeddistance,
        fixednumber,
        fixedmaxdistance,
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
