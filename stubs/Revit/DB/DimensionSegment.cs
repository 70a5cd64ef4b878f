// Stands in for Revit's Autodesk.Revit.DB.DimensionSegment: one segment of a multi-segment dimension.
namespace Autodesk.Revit.DB
{
    public class DimensionSegment
    {
        public double? Value { get; set; }

        public XYZ Origin { get; set; }

        public string ValueString { get; set; } = string.Empty;

        /// <summary>Where the segment's text sits (set, as the stand-in lays out no text).</summary>
        public XYZ TextPosition { get; set; }

        /// <summary>Stand-in only: whether the text may be moved, as set (true unless set otherwise).</summary>
        public bool TextPositionAdjustable { get; set; } = true;

        public bool IsTextPositionAdjustable() => TextPositionAdjustable;
    }
}
