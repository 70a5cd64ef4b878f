// Stands in for Revit's Autodesk.Revit.DB.CurveArrArray.
namespace Autodesk.Revit.DB
{
    public class CurveArrArray
    {
    }
}
