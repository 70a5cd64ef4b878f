/*
 * Runs searchers in order, each narrowing the set left by the one before, but a searcher that
 * matches nothing is passed over so the chain never empties the set.
 */
using LanmeNo.Revit.FramingDimensioning.Common.Searching;


namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters
{
    public class ChainSearcher<T> : ISearcher<T>
    {
        IEnumerable<ISearcher<T>> _filters;
        public ChainSearcher(IEnumerable<ISearcher<T>> filters)
        {
            _filters = filters;
        }
        public IEnumerable<T> Search(IEnumerable<T> items)
        {
            var workingSet = items;
            foreach (var filter in _filters)
            {
                var filtered = filter.Search(workingSet).ToList();
                // Example: {A,B,C}; the first gives {A,B}, the second nothing, the third {B}, so
                // the result is {B}.
                if (filtered.Count != 0)
                {
                    workingSet = filtered;
                }
            }
            return workingSet;
        }
    }
}
