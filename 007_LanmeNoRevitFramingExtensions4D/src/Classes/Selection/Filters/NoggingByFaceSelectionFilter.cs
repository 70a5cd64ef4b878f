/*
 * Lets the user pick a face of a nogging: the member must be filed as a nogging in its frame, the face is checked by the given face filter.
 * Written from its callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class NoggingByFaceSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _faceFilter;
        private readonly OnlyNoggingsSelectionFilter _noggingFilter = new OnlyNoggingsSelectionFilter();

        public NoggingByFaceSelectionFilter(ISelectionFilter faceFilter)
        {
            _faceFilter = faceFilter;
        }

        public bool AllowElement(Element elem)
        {
            return _noggingFilter.AllowElement(elem) && (_faceFilter?.AllowElement(elem) ?? true);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _faceFilter?.AllowReference(reference, position) ?? true;
        }
    }
}
