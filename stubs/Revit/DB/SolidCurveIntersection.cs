// Stands in for Revit's Autodesk.Revit.DB.SolidCurveIntersection.
namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersection
    {
    }
}
