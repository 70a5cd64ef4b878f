// Stands in for Revit's Autodesk.Revit.DB.Edge.
namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
    }
}
