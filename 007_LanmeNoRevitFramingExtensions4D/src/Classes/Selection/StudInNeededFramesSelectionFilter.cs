/*
 * The element passes when any of the given frames contains it. The given filter is asked first,
 * and an exception in either check refuses the element.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the members the given filter accepts that belong to one of the given frames.
/// </summary>
public class StudInNeededFramesSelectionFilter : ISelectionFilter
{
    private readonly List<TotalFrame> _neededFrames;
    private readonly ISelectionFilter _studFilter;

    public StudInNeededFramesSelectionFilter(List<TotalFrame> neededFrames, ISelectionFilter studFilter)
    {
        // A null list becomes an empty one, so no element can pass.
        _neededFrames = neededFrames ?? new List<TotalFrame>();
        _studFilter = studFilter;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            // Any stops at the first frame that holds the element, so list order changes only how
            // many frames are searched.
            return _studFilter.AllowElement(elem) && _neededFrames.Any(x => x.IsFrameContainingElement(elem));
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
