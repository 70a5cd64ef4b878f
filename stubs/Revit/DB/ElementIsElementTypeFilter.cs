// Stands in for Revit's Autodesk.Revit.DB.ElementIsElementTypeFilter: passes element types (or, inverted, the others).
namespace Autodesk.Revit.DB
{
    public class ElementIsElementTypeFilter : ElementQuickFilter
    {
        public ElementIsElementTypeFilter() : this(false) { }

        public ElementIsElementTypeFilter(bool inverted) : base(inverted) { }

        protected override bool Passes(Element element) => element is ElementType;
    }
}
