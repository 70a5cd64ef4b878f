/*
 * Combines several selection filters by logical AND, for both element and reference picking. Each
 * check stops at the first filter that refuses, so later filters are not called. An empty set of
 * filters allows everything.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingDimensioning.Common.Pickers.Filters
{
    public class ComposedByAndSelectionFilter : ISelectionFilter
    {
        IEnumerable<ISelectionFilter> _selectionFilters;
        public ComposedByAndSelectionFilter(IEnumerable<ISelectionFilter> selectionFilters)
        {
            _selectionFilters = selectionFilters;
        }

        public bool AllowElement(Element elem)
        {
            bool ret = true;

            foreach (var item in _selectionFilters)
            {
                // The refusal is seen at the start of the next pass, so no filter after the
                // refusing one is consulted.
                if (ret == false)
                {
                    return ret;
                }
                ret &= (item.AllowElement(elem));
            }

            return ret;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            bool ret = true;

            foreach (var item in _selectionFilters)
            {
                if (ret == false)
                {
                    return ret;
                }
                ret &= item.AllowReference(reference, position);
            }

            return ret;
        }
    }
}
