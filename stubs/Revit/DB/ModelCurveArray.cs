// Stands in for Revit's Autodesk.Revit.DB.ModelCurveArray.
namespace Autodesk.Revit.DB
{
    public class ModelCurveArray
    {
    }
}
