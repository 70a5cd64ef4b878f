/*
 * Lets through the studs the given filter allows that are pieces of a split stud: studs whose frame
 * traces them back to the stud they were split from. Written from its caller (StudSplitUiService).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

public class SplitedStudSelectionFilter : ISelectionFilter
{
    private readonly ISelectionFilter _studFilter;

    public SplitedStudSelectionFilter(ISelectionFilter studFilter)
    {
        _studFilter = studFilter;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            if (_studFilter.AllowElement(elem))
            {
                var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                if (frame?.CommonWallFrameInfo != null)
                    return VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame,
                        elem.Document, elem.UniqueId) != null;
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }
}
