/*
 * Lets an item through when every one of its filters does (and when it holds none). Reset resets
 * every filter.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations {
    public class CompositeElementAndFilter<T> : ICompositionFilter<T> {
        public string Name { get; set; }
        public string Guid { get; set; }
        public List<IFilter<T>> Filters { get; set; } = new List<IFilter<T>>();

        public bool Belongs(T item) => Filters.All(f => f.Belongs(item));

        public void Reset() => Filters.ForEach(f => f.Reset());
    }
}
