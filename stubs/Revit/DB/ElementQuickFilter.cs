// Stands in for Revit's Autodesk.Revit.DB.ElementQuickFilter.
namespace Autodesk.Revit.DB
{
    public abstract class ElementQuickFilter : ElementFilter
    {
        protected ElementQuickFilter(bool inverted = false) : base(inverted) { }
    }
}
