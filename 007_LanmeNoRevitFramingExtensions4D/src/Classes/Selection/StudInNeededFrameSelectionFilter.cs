/*
 * Runs two checks in order: the given filter, then whether the single given frame contains the
 * element. Both must pass, and an exception from either refuses the element.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the members the given filter accepts that belong to the given frame.
/// </summary>
public class StudInNeededFrameSelectionFilter : ISelectionFilter
{
    private readonly TotalFrame _neededFrame;
    private readonly ISelectionFilter _studFilter;

    public StudInNeededFrameSelectionFilter(TotalFrame neededFrame, ISelectionFilter studFilter)
    {
        _neededFrame = neededFrame;
        _studFilter = studFilter;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            // The filter runs first, so the frame containment search is done only for elements it
            // has already accepted.
            return _studFilter.AllowElement(elem) && _neededFrame.IsFrameContainingElement(elem);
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
