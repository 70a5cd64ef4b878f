// Stands in for Revit's Autodesk.Revit.DB.LogicalAndFilter: passes what all its filters pass.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LogicalAndFilter : ElementLogicalFilter
    {
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : base(new List<ElementFilter> { filter1, filter2 }) { }

        public LogicalAndFilter(IList<ElementFilter> filters) : base(filters) { }

        protected override bool Passes(Element element) => Filters.All(f => f.PassesFilter(element));
    }
}
