// Stands in for Revit's Autodesk.Revit.DB.LogicalOrFilter: passes what any of its filters passes.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : base(new List<ElementFilter> { filter1, filter2 }) { }

        public LogicalOrFilter(IList<ElementFilter> filters) : base(filters) { }

        protected override bool Passes(Element element) => Filters.Any(f => f.PassesFilter(element));
    }
}
