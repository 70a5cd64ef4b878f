/*
 * Selection filter that first applies a wrapped stud filter, then accepts a stud only if its frame
 * ties it to an allowed additional element. Frames that caused a rejection are kept in a cache.
 * Later candidates are checked against the cached frames before a fresh frame lookup is made, so
 * AllowElement, CheckInCache and IsValid share that list for the life of the filter.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

public class
    StudInAdditionalSelectionFilter : ISelectionFilter
{
    private readonly ISelectionFilter _studFilter;
    private readonly bool _useFilter;

    private readonly AdditionalElementType _filter;
    private readonly bool _allowAdditionalHorizontalSplittingStuds;

    /// <summary>
    /// Holds only frames that rejected a stud. Frames that accept are never added, and the list is
    /// never cleared.
    /// </summary>
    readonly List<TotalFrame> _cache = new();

    /// <summary>
    /// The type filter applies only when useFilter is true, so by default every additional element
    /// type is allowed.
    /// </summary>
    public StudInAdditionalSelectionFilter(ISelectionFilter studFilter, bool useFilter = false,
        AdditionalElementType filter = AdditionalElementType.Horizontal, bool allowAdditionalHorizontalSplittingStuds = true)
    {
        _allowAdditionalHorizontalSplittingStuds = allowAdditionalHorizontalSplittingStuds;
        _studFilter = studFilter;

        _useFilter = useFilter;
        _filter = filter;
    }

    public bool AllowElement(Element elem)
    {
        if (_studFilter.AllowElement(elem))
            try
            {
                // A stud found in a cached frame is decided there. continueSearch becomes false,
                // so a rejection from the cache skips the frame lookup below.
                if (CheckInCache(elem, out var continueSearch)) return true;

                if (continueSearch)
                {
                    var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                    // Frames without CommonWallFrameInfo are neither validated nor cached.
                    if (frame?.CommonWallFrameInfo != null)
                    {
                        if (IsValid(frame, elem))
                            return true;
                        _cache.Add(frame);
                    }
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

    /// <summary>
    /// Tries every cached frame that has a segment with the stud's UniqueId, returning true on the
    /// first that validates. An exception after a match returns false with continueSearch already
    /// false.
    /// </summary>
    private bool CheckInCache(Element elem, out bool continueSearch)
    {
        continueSearch = true;
        try
        {
            foreach (var wall in _cache)
                if (wall.FindAnySegmentByBeamUid(elem.UniqueId, out _) != null)
                {
                    continueSearch = false;
                    if (IsValid(wall, elem))
                        return true;
                }
        }
        catch
        {
        }

        return false;
    }


    public bool IsValid(TotalFrame frame, Element elem)
    {
        try
        {
            var additionalElement = frame.FindAdditionalElementByStud(elem.UniqueId, out var elementType);
            if (additionalElement != null && Allowed(elementType))
            {
                //можно отмечать основной горизонтальный не внешний
                if (elementType == AdditionalElementType.Horizontal &&
                    additionalElement is AdditionalElementCreateData data)
                {
                    // Only horizontal elements with create data get extra checks. External ones
                    // are rejected, and when splitting studs are disallowed, an element that
                    // splits crossed studs is rejected too. Other allowed types pass as found.
                    if (data.HorizontalAdditionalElementType.IsExternal())
                        return false;
                    if (!_allowAdditionalHorizontalSplittingStuds)
                        return !data.SplitCrossedStuds;
                }

                return true;
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    private bool Allowed(AdditionalElementType additionalElementType)
    {
        // For example, useFilter false accepts any type, while useFilter true with filter
        // Horizontal accepts only Horizontal.
        return !_useFilter || additionalElementType == _filter;
    }
}
