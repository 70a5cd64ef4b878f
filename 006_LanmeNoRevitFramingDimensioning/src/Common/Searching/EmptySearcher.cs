/*
 * Searcher that applies no filtering: Search returns the given sequence itself, unchanged and not
 * enumerated, so it can stand wherever no filter is set.
 */
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.Common.Searching
{
    public class EmptySearcher<T> : ISearcher<T>
    {
        public IEnumerable<T> Search(IEnumerable<T> items)
        {
            return items;
        }
    }
}
