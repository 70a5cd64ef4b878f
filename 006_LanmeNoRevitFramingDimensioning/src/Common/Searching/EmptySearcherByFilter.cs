/*
 * Pass-through searcher for both element kinds: it inherits the generic no-op Search for
 * ElementWithFaceMeasure and adds one for ElementOrLinkedElement that likewise returns its input
 * unchanged.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.Common.Searching
{
    public class EmptySearcherByFilter : EmptySearcher<ElementWithFaceMeasure>, ISearcher<ElementOrLinkedElement>
    {
        public IEnumerable<ElementOrLinkedElement> Search(IEnumerable<ElementOrLinkedElement> items)
        {
            return items;
        }
    }
}
