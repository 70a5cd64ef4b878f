// Stands in for Revit's Autodesk.Revit.DB.SketchPlane.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
    }
}
