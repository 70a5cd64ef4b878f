// Stands in for Revit's Autodesk.Revit.DB.ModelCurveArrArray.
namespace Autodesk.Revit.DB
{
    public class ModelCurveArrArray
    {
    }
}
