/*
 * Checks a pick in order, cheapest first: the excluded ids, then the general stud filter, then the
 * lookup of the member's framed host, whose parent host or main element goes to the optional
 * predicate. SetFrameTypePredicate returns the filter itself so it can be chained after
 * construction. Any exception during these checks refuses the element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;

/// <summary>
///     Lets through the frame members whose framed host can be found, except the excluded elements; with a
///     frame type predicate set, only members of hosts the predicate accepts.
/// </summary>
public class FrameHostStudSelectionFilter : ISelectionFilter
{
    private readonly ISelectionFilter _studFilter = new StudSelectionFilter();
    private readonly HashSet<ElementId> _excludeIds;
    private Predicate<Element> _frameTypePredicate;

    public FrameHostStudSelectionFilter() : this(null)
    {
    }

    public FrameHostStudSelectionFilter(IEnumerable<ElementId> excludeIds)
    {
        // A null sequence leaves the set empty, so nothing is excluded; duplicate ids collapse
        // into one entry.
        _excludeIds = new HashSet<ElementId>(excludeIds ?? Enumerable.Empty<ElementId>());
    }

    public FrameHostStudSelectionFilter SetFrameTypePredicate(Predicate<Element> frameTypePredicate)
    {
        _frameTypePredicate = frameTypePredicate;
        return this;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            if (elem == null || _excludeIds.Contains(elem.Id) || !_studFilter.AllowElement(elem)) return false;

            var host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(elem);
            // A host that is found but has no direct frame host counts as unframed and is refused.
            if (host?.DirectFrameHost == null) return false;

            return _frameTypePredicate == null || _frameTypePredicate(host.GetParentHostOrMainElement());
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
