// Stands in for Revit's Autodesk.Revit.DB.Dimension: a dimension between references; its value is what was set.
namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        public ReferenceArray References { get; set; } = new ReferenceArray();

        public Curve Curve { get; set; }

        public View View { get; set; }

        public double? Value { get; set; }

        public XYZ Origin { get; set; }

        public DimensionSegmentArray Segments { get; } = new DimensionSegmentArray();

        public int NumberOfSegments => Segments.Size;

        public DimensionType DimensionType
        {
            get => Document?.GetElement(GetTypeId()) as DimensionType;
            set => ChangeTypeId(value?.Id);
        }
    }
}
