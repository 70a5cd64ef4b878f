// Stands in for Revit's Autodesk.Revit.DB.ModelCurve.
namespace Autodesk.Revit.DB
{
    public class ModelCurve : CurveElement
    {
    }
}
