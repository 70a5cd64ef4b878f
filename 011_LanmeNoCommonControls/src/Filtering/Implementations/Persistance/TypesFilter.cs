/*
 * The stored filter of element types: rules joined by their boolean operations. A new one holds no
 * rules, so it filters nothing.
 */
using System.Collections.Generic;

namespace LanmeNo.CommonControls.Filtering.Implementations.Persistance
{
    public class TypesFilter : IFilters
    {
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>();
    }
}
