using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>Which elements a configuration applies to.</summary>
    public static class FilterSortMarkElements
    {
        /// <summary>
        /// Lets through the elements whose parameters have every rule's value and, when void
        /// elements are excluded, that have a volume.
        /// </summary>
        public static CompositeElementAndFilter<Element> ConstructCompositionFilter(List<SMElementFilterRule> rules, bool excludeVoidElements)
        {
            CompositeElementAndFilter<Element> filter = new CompositeElementAndFilter<Element>();
            foreach (SMElementFilterRule rule in rules ?? new List<SMElementFilterRule>())
            {
                SMParameter parameter = new SMParameter(rule.ParameterName, true);
                filter.Filters.Add(new ElementPredicateFilter(e => parameter.GetValue(e) == (rule.Value ?? string.Empty)));
            }
            if (excludeVoidElements)
            {
                filter.Filters.Add(new IsNonZeroVolumeFilter());
            }
            return filter;
        }
    }
}
