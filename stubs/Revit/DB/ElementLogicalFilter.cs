// Stands in for Revit's Autodesk.Revit.DB.ElementLogicalFilter: a filter made of other filters.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementLogicalFilter : ElementFilter
    {
        protected ElementLogicalFilter(IList<ElementFilter> filters) { Filters = filters.ToList(); }

        protected List<ElementFilter> Filters { get; }

        public IList<ElementFilter> GetFilters() => Filters.ToList();
    }
}
