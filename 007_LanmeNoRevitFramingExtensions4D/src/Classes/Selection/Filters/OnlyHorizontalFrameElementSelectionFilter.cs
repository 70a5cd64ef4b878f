/*
 * Lets the user pick horizontal members of any frame (plates, noggings, headers, sills, ...): members of a frame that aren't among its vertical segments.
 * Written from its callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class OnlyHorizontalFrameElementSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            try
            {
                var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                return frame != null && frame.FindVerticalSegmentByBeamUid(elem.UniqueId) == null;
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
