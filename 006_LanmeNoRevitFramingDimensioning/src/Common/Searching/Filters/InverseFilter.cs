/*
 * Negates another filter: an item belongs exactly when the wrapped filter rejects it. Reset does
 * nothing and is not forwarded to the wrapped filter.
 */
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.Common.Searching.Filters
{
    public class InverseFilter<T> : IFilter<T>
    {
        readonly IFilter<T> _filterToInverse;

        public string Name { get; set ; }
        public string Guid{ get; set; }
        public InverseFilter(IFilter<T> filterToInverse)
        {
            _filterToInverse = filterToInverse;
        }
        public bool Belongs(T item)
        {
            return !_filterToInverse.Belongs(item);
        }

        public void Reset()
        {

        }
    }
}
