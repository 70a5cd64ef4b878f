/*
 * Restricts element picking to elements of type T or a derived type, while leaving every reference
 * pickable.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingDimensioning.Common.Pickers.Filters
{
    public class TypeSelectionFilter<T> : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is T;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
