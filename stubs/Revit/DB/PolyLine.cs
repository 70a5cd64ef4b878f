// Stands in for Revit's Autodesk.Revit.DB.PolyLine.
namespace Autodesk.Revit.DB
{
    public class PolyLine : GeometryObject
    {
    }
}
