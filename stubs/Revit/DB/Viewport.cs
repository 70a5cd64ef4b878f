// Stands in for Revit's Autodesk.Revit.DB.Viewport.
namespace Autodesk.Revit.DB
{
    public class Viewport : Element
    {
    }
}
