/*
 * A stored set of filter rules, each joined to the next by its boolean operation.
 */
using System.Collections.Generic;

namespace LanmeNo.CommonControls.Filtering.Implementations.Persistance
{
    public interface IFilters
    {
        List<PersistedFilterWithBooleanOperation> Filters { get; set; }
    }
}
