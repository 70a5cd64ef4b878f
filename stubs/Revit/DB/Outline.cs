// Stands in for Revit's Autodesk.Revit.DB.Outline.
namespace Autodesk.Revit.DB
{
    public class Outline
    {
    }
}
