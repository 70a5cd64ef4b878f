// Stands in for Revit's Autodesk.Revit.DB.Structure.AnalyticalElement.
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalElement : Element
    {
    }
}
