// Stands in for Revit's Autodesk.Revit.DB.DetailCurve: a curve drawn in one view.
namespace Autodesk.Revit.DB
{
    public class DetailCurve : CurveElement
    {
    }
}
