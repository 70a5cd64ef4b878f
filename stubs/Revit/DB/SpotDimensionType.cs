// Stands in for Revit's Autodesk.Revit.DB.SpotDimensionType.
namespace Autodesk.Revit.DB
{
    public class SpotDimensionType : DimensionType
    {
    }
}
