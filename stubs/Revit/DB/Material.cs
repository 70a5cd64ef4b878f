// Stands in for Revit's Autodesk.Revit.DB.Material: a named material element.
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
    }
}
