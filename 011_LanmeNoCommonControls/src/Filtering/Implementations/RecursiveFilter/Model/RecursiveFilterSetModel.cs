/*
 * A stored set of filter rules joined by one boolean operation, which may hold further sets joined
 * in the same way.
 */
using System.Collections.Generic;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;

namespace LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model
{
    public class RecursiveFilterSetModel
    {
        public FilterBooleanOperation BooleanOperation { get; set; } = FilterBooleanOperation.And;
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>();
        public List<RecursiveFilterSetModel> RecursiveSets { get; set; } = new List<RecursiveFilterSetModel>();
    }
}
