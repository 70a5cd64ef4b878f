// Stands in for Revit's Autodesk.Revit.DB.DimensionSegment: one segment of a multi-segment dimension.
namespace Autodesk.Revit.DB
{
    public class DimensionSegment
    {
        public double? Value { get; set; }

        public XYZ Origin { get; set; }

        public string ValueString { get; set; } = string.Empty;
    }
}
