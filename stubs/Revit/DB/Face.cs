// Stands in for Revit's Autodesk.Revit.DB.Face.
namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
    }
}
