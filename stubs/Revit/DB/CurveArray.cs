// Stands in for Revit's Autodesk.Revit.DB.CurveArray.
namespace Autodesk.Revit.DB
{
    public class CurveArray
    {
    }
}
