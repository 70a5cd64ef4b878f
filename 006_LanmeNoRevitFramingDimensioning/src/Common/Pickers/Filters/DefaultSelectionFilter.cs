/*
 * Selection filter that allows every element and every reference, for picking with no restriction
 * or as a neutral member of a composed filter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingDimensioning.Common.Pickers.Filters
{
    public class DefaultSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
