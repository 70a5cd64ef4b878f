/*
 * Lets the user pick a face of a vertical frame member (stud): the member must be a vertical member of its frame, the face is checked by the given face filter.
 * Written from its callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class StudByFaceSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _faceFilter;

        public StudByFaceSelectionFilter(ISelectionFilter faceFilter)
        {
            _faceFilter = faceFilter;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                return frame?.FindVerticalSegmentByBeamUid(elem.UniqueId) != null && (_faceFilter?.AllowElement(elem) ?? true);
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _faceFilter?.AllowReference(reference, position) ?? true;
        }
    }
}
