// Stands in for Revit's Autodesk.Revit.DB.SolidCurveIntersectionMode: the pieces inside or outside a solid.
namespace Autodesk.Revit.DB
{
    public enum SolidCurveIntersectionMode
    {
        CurveSegmentsInside,
        CurveSegmentsOutside
    }
}
