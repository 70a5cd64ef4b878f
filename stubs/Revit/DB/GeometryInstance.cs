// Stands in for Revit's Autodesk.Revit.DB.GeometryInstance.
namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
    }
}
