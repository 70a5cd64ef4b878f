// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarShape: a bar shape type.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShape : ElementType
    {
    }
}
