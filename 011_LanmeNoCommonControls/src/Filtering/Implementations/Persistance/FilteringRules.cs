/*
 * The stored three-rule filter of a configuration; it starts with three rules that filter by
 * nothing.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.CommonControls.Filtering.Implementations.Persistance
{
    public class FilteringRules : IFilters
    {
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>
        {
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone(),
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone(),
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone(),
        };

        /// <summary>Whether any of the rules filters by something.</summary>
        public bool HasFilters() => Filters?.Exists(f => f != null && !f.IsEmpty()) ?? false;
    }
}
