// Stands in for Revit's Autodesk.Revit.DB.Solid.
namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
    }
}
