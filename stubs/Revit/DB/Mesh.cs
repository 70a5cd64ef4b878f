// Stands in for Revit's Autodesk.Revit.DB.Mesh.
namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
    }
}
