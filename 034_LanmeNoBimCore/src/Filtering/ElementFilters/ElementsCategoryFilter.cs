/*
 * Admits elements whose category id, read through IntOrLong, equals one of the ids given at
 * construction.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.Common.Filtering.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class ElementsCategoryFilter : IFilter<Element>
    {
        public string Name { get; set; }
        public string Guid { get; set; }

        private List<long> _categoriesIds = new List<long>();

        public ElementsCategoryFilter(List<long> categoryIds)
        {
            // A null or empty list throws here, so a filter that could admit nothing is never
            // built.
            if (CollectionUtils.IsNullOrEmptyIList(categoryIds)) { throw new ArgumentNullException("List of categories is empty"); }

            _categoriesIds = categoryIds;
        }

        public bool Belongs(Element item)
        {
            // An element or category that is null gives a null id, which equals no entry, so the
            // element is rejected. Any exception also ends in false.
            try { return _categoriesIds.Any(id => id == item?.Category?.Id.IntOrLong()); } catch { }
            return false;
        }

        public void Reset()
        {
        }
    }
}
