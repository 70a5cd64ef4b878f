/*
 * Selection filter that accepts elements the given frame does not list as vertical segments;
 * references are never accepted.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Селекшен "цепляет" только горизонтальные стойки
/// </summary>
public class OnlyHorizontalStudSelectionFilter : ISelectionFilter
{
    private readonly TotalFrame _neededFrame;

    public OnlyHorizontalStudSelectionFilter(TotalFrame neededFrame)
    {
        _neededFrame = neededFrame;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            // Acceptance rests only on the vertical lookup returning null. A null frame or a
            // throwing lookup ends in the catch and rejects.
            return _neededFrame.FindVerticalSegmentByBeamUid(elem.UniqueId) == null;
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
