// Stands in for Revit's Autodesk.Revit.DB.DimensionType.
namespace Autodesk.Revit.DB
{
    public class DimensionType : ElementType
    {
        public DimensionStyleType StyleType { get; set; } = DimensionStyleType.Linear;
    }
}
