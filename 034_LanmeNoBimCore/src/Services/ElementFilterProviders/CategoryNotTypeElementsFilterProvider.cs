/*
 * Builds the collector filter for the elements (not the types) of the given categories, with link
 * instances as well when links are included, and narrowed by an optional class filter.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementFilterProviders
{
    public class CategoryNotTypeElementsFilterProvider : IValueProvider<List<BuiltInCategory>, ElementFilter>
    {
        private readonly bool _linkedInclude;
        private readonly ElementClassFilter _elementClassFilter;

        public CategoryNotTypeElementsFilterProvider(bool linkedInclude = true, ElementClassFilter elementClassFilter = null)
        {
            _linkedInclude = linkedInclude;
            _elementClassFilter = elementClassFilter;
        }

        public ElementFilter Provide(List<BuiltInCategory> categories)
        {
            var cats = categories.ToList();
            if (_linkedInclude && !cats.Contains(BuiltInCategory.OST_RvtLinks)) { cats.Add(BuiltInCategory.OST_RvtLinks); }
            var filters = new List<ElementFilter> { new ElementMulticategoryFilter(cats), new ElementIsElementTypeFilter(true) };
            if (_elementClassFilter != null) { filters.Add(_elementClassFilter); }
            return new LogicalAndFilter(filters);
        }
    }
}
