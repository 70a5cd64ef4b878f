// Stands in for Revit's Autodesk.Revit.DB.SharedParameterElement: the element a document holds for a shared parameter bound in it.
namespace Autodesk.Revit.DB
{
    public class SharedParameterElement : Element
    {
    }
}
