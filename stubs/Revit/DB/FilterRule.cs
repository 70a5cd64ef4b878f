// Stands in for Revit's Autodesk.Revit.DB.FilterRule: a test on one parameter of an element.
namespace Autodesk.Revit.DB
{
    public abstract class FilterRule
    {
        public abstract bool ElementPasses(Element element);
    }
}
