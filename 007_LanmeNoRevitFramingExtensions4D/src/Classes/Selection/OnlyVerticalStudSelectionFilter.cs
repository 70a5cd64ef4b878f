/*
 * Selection filter that accepts only elements the given frame lists as vertical segments, the
 * reverse of OnlyHorizontalStudSelectionFilter.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Селекшен "цепляет" только вертикальные стойки
/// </summary>
public class OnlyVerticalStudSelectionFilter : ISelectionFilter
{
    private readonly TotalFrame _neededFrame;
    private readonly Document _doc;

    public OnlyVerticalStudSelectionFilter(Document doc, TotalFrame neededFrame)
    {
        _doc = doc;
        _neededFrame = neededFrame;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            // An element with no vertical segment in the frame gives false. A null frame throws
            // and is rejected in the catch.
            return _neededFrame.FindVerticalSegmentByBeamUid(elem.UniqueId) != null;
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
