// Stands in for Revit's Autodesk.Revit.DB.SolidCurveIntersectionOptions: which pieces of the curve to return.
namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersectionOptions
    {
        public SolidCurveIntersectionMode ResultType { get; set; } = SolidCurveIntersectionMode.CurveSegmentsInside;
    }
}
