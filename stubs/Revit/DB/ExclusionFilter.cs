// Stands in for Revit's Autodesk.Revit.DB.ExclusionFilter: passes every element except the given ones.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ExclusionFilter : ElementQuickFilter
    {
        private readonly HashSet<ElementId> _ids;

        public ExclusionFilter(ICollection<ElementId> idsToExclude) : this(idsToExclude, false) { }

        public ExclusionFilter(ICollection<ElementId> idsToExclude, bool inverted) : base(inverted) { _ids = new HashSet<ElementId>(idsToExclude); }

        protected override bool Passes(Element element) => !_ids.Contains(element.Id);
    }
}
