/*
 * A filter that lets every item through: what a chain of filters holds where nothing is filtered.
 */
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations {
    public class EmptyFilter<T> : IFilter<T> {
        public string Name { get; set; }
        public string Guid { get; set; }

        public bool Belongs(T item) {
            return true;
        }

        public void Reset() {
        }
    }
}
