// Stands in for Revit's Autodesk.Revit.DB.ModelLine.
namespace Autodesk.Revit.DB
{
    public class ModelLine : ModelCurve
    {
    }
}
