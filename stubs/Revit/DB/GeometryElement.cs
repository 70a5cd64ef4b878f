// Stands in for Revit's Autodesk.Revit.DB.GeometryElement.
namespace Autodesk.Revit.DB
{
    public class GeometryElement : GeometryObject
    {
    }
}
