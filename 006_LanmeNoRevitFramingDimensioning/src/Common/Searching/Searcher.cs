/*
 * Adapts an IFilter into a searcher that keeps the items for which Belongs is true; the Where is
 * deferred, so the filter runs only on enumeration.
 */
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.Common.Searching
{
    public class Searcher<T> : ISearcher<T>
    {
        IFilter<T> _filter;
        public Searcher(IFilter<T> filter)
        {
            _filter = filter;
        }

        public IEnumerable<T> Search(IEnumerable<T> items)
        {
            return items.Where(i => _filter.Belongs(i));
        }
    }
}
