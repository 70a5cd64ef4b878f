// Stands in for Revit's Autodesk.Revit.DB.ReferencePlane.
namespace Autodesk.Revit.DB
{
    public class ReferencePlane : Element
    {
    }
}
