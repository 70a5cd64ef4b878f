/*
 * Applies one recursive filter set to element collections of two shapes, so the same filter can
 * screen measured elements and plain or linked elements. Both Search overloads reach the
 * underlying Revit element, through Element.Instance or Instance. They then ask the filter set's
 * Allow whether that element passes, handing it the list of available filter definitions.
 * Filtering is deferred, so Allow runs again each time the result is enumerated.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.Common.Filtering.Interfaces;
using Autodesk.Revit.DB;


namespace LanmeNo.Revit.FramingDimensioning.Common.Searching
{
    public class RecursiveSearcherByFilter : ISearcher<ElementWithFaceMeasure>, ISearcher<ElementOrLinkedElement>
    {
        readonly RecursiveFilterSetModel _filter;
        readonly List<IFilterBy<Element, Parameter, object>> _availableFilter;

        public RecursiveSearcherByFilter(RecursiveFilterSetModel filter, List<IFilterBy<Element, Parameter, object>> availableFilter)
        {
            _filter = filter;
            _availableFilter = availableFilter;
        }

        public IEnumerable<ElementWithFaceMeasure> Search(IEnumerable<ElementWithFaceMeasure> items)
        {
            return items.Where(x => _filter.Allow(x.Element.Instance, _availableFilter));
        }

        public IEnumerable<ElementOrLinkedElement> Search(IEnumerable<ElementOrLinkedElement> items)
        {
            return items.Where(x => _filter.Allow(x.Instance, _availableFilter));
        }
    }
}
