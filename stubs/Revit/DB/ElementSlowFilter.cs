// Stands in for Revit's Autodesk.Revit.DB.ElementSlowFilter.
namespace Autodesk.Revit.DB
{
    public abstract class ElementSlowFilter : ElementFilter
    {
        protected ElementSlowFilter(bool inverted = false) : base(inverted) { }
    }
}
