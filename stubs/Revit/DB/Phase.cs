// Stands in for Revit's Autodesk.Revit.DB.Phase.
namespace Autodesk.Revit.DB
{
    public class Phase : Element
    {
    }
}
