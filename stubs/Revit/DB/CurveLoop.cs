// Stands in for Revit's Autodesk.Revit.DB.CurveLoop.
namespace Autodesk.Revit.DB
{
    public class CurveLoop
    {
    }
}
