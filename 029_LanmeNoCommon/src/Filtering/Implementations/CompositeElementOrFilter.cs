/*
 * Lets an item through when any one of its filters does; with no filters it lets every item
 * through, as a filter set without rules does. Reset resets every filter.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations {
    public class CompositeElementOrFilter<T> : ICompositionFilter<T> {
        public string Name { get; set; }
        public string Guid { get; set; }
        public List<IFilter<T>> Filters { get; set; } = new List<IFilter<T>>();

        public bool Belongs(T item) => Filters.Count == 0 || Filters.Any(f => f.Belongs(item));

        public void Reset() => Filters.ForEach(f => f.Reset());
    }
}
