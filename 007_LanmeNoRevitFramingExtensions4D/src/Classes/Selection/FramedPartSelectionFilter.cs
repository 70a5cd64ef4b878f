using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the parts that carry a frame (unless the framed check is skipped, then any part), except the
///     excluded elements; with a frame type predicate set, only parts whose host the predicate accepts.
/// </summary>
public class FramedPartSelectionFilter : ISelectionFilter
{
    private readonly bool _skipFramedPartChecking;
    private readonly HashSet<ElementId> _excludeIds;
    private Predicate<Element> _frameTypePredicate;

    public FramedPartSelectionFilter() : this(false)
    {
    }

    public FramedPartSelectionFilter(bool skipFramedPartChecking, IEnumerable<ElementId> excludeIds = null)
    {
        _skipFramedPartChecking = skipFramedPartChecking;
        _excludeIds = new HashSet<ElementId>(excludeIds ?? Enumerable.Empty<ElementId>());
    }

    public FramedPartSelectionFilter SetFrameTypePredicate(Predicate<Element> frameTypePredicate)
    {
        _frameTypePredicate = frameTypePredicate;
        return this;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            if (elem is not Part part || _excludeIds.Contains(part.Id)) return false;

            if (!_skipFramedPartChecking && !TotalFrameUtils.HasFrameInfo(part)) return false;

            return _frameTypePredicate == null || _frameTypePredicate(new FramingHost(part).GetParentHostOrMainElement());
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
