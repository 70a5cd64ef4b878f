// Stands in for Revit's Autodesk.Revit.DB.ElementMulticategoryFilter: passes elements of any of the given categories.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        private readonly HashSet<ElementId> _categoryIds;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories) : this(categories, false) { }

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted)
            : this(categories.Select(c => new ElementId(c)).ToList(), inverted) { }

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds) : this(categoryIds, false) { }

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds, bool inverted) : base(inverted)
        {
            _categoryIds = new HashSet<ElementId>(categoryIds);
        }

        protected override bool Passes(Element element) => element.Category != null && _categoryIds.Contains(element.Category.Id);
    }
}
