/*
 * Keeps only those given elements that also appear among the non-type elements a collector finds
 * in the view, compared by element id.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.Common.Searching;
using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities.Extensions;
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters
{
    public class ElementByViewSearcher : ISearcher<Element>
    {
        View _view;
        public ElementByViewSearcher(View view)
        {
            _view = view;
        }
        public IEnumerable<Element> Search(IEnumerable<Element> items)
        {
            // Ids are gathered once into a hash set, so each membership test in the Where below is
            // a quick lookup.
            var collected = new FilteredElementCollector(_view.Document, _view.Id)
                .WhereElementIsNotElementType()
                .Select(e => e.Id.IntOrLong())
                .ToHashSetExt();
            return items.Where(e => collected.Contains(e.Id.IntOrLong()));
        }
    }
}
