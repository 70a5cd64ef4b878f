// Stands in for Revit's Autodesk.Revit.DB.GeometryObject: the base of curves, faces, solids and other geometry.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
    }
}
