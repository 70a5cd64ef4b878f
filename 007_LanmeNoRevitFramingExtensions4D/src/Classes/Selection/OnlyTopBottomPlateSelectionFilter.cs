/*
 * Selection filter that accepts an element when any of the given frames reports a horizontal stud
 * for its UniqueId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Селекшен "цепляет" только горизонтальные стойки
/// </summary>
public class OnlyTopBottomPlateSelectionFilter : ISelectionFilter
{
    private List<TotalFrame> _neededFrames;

    public OnlyTopBottomPlateSelectionFilter(TotalFrame neededFrame)
    {
        // Wraps the single frame in a one-item list, so both constructors share the same check.
        _neededFrames = new List<TotalFrame> { neededFrame };
    }

    public OnlyTopBottomPlateSelectionFilter(List<TotalFrame> neededFrames)
    {
        // The caller's list is stored by reference, so later changes to it change what is
        // accepted.
        _neededFrames = neededFrames;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            // A null list falls back to false. A null frame inside the list throws and is rejected
            // in the catch.
            return _neededFrames?.Any(frame => frame.FindAnyHorizontalStudByBeamUid(elem.UniqueId)) ?? false;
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
