/*
 * Lets a pick admit only elements that pass the injected stud filter, resolve to a frame with
 * wall-frame info, and match a bracing group segment by unique id; any exception during that
 * lookup counts as a rejection.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify
{
    public class BraceGroupElementSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _studFilter;

        public BraceGroupElementSelectionFilter(ISelectionFilter studFilter)
        {
            _studFilter = studFilter;
        }

        public bool AllowElement(Element elem)
        {
            // The injected filter runs first, so the frame lookup only sees elements it admits.
            if (_studFilter.AllowElement(elem))
            {
                try
                {
                    LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame = LanmeNo.Revit.FramingExtensions4D.Classes.Selection.ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem, null);
                    if (frame != null && frame.CommonWallFrameInfo != null)
                    {
                        var bracingGroupSegment = frame.FindBracingGroupSegmentByBeamUid(elem.UniqueId);
                        if (bracingGroupSegment != null)
                            return true;
                    }
                }
                catch { }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false rejects every reference, so only whole elements can be picked.
            return false;
        }
    }
}
