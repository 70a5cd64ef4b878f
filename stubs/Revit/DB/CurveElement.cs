// Stands in for Revit's Autodesk.Revit.DB.CurveElement.
namespace Autodesk.Revit.DB
{
    public class CurveElement : Element
    {
    }
}
