/*
 * Selection filter that narrows a wrapped stud filter to studs whose frame has common-wall info
 * and places them in a T-join or an end segment; references are never accepted.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

public class StudInJoinSelectionFilter : ISelectionFilter
{
    private readonly ISelectionFilter _studFilter;

    public StudInJoinSelectionFilter(ISelectionFilter studFilter)
    {
        _studFilter = studFilter;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            // The outer catch covers the wrapped filter and the inner one covers the frame
            // lookups; both reject on error.
            if (_studFilter.AllowElement(elem))
                try
                {
                    var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                    // A frame without CommonWallFrameInfo rejects the stud before either join
                    // check runs.
                    if (frame?.CommonWallFrameInfo != null)
                    {
                        //стойки в т соединении
                        if (frame.FindTJoinByStud(elem.UniqueId) != null)
                            return true;

                        //стойки находятся у конца стены
                        if (frame.FindEndSegmentByStud(elem.UniqueId, out _) != null)
                            return true;
                    }
                }
                catch
                {
                    // ignored
                }
        }
        catch
        {
        }

        return false;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }
}
