/*
 * Selection filter that accepts a stud when the frame it resolves to reports a horizontal stud for
 * its UniqueId.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Селекшен "цепляет" только горизонтальные стойки у которых есть объект каркаса
/// </summary>
public class OnlyHorizontalStudWithFrameDataSelectionFilter : ISelectionFilter
{
    private readonly Document _doc;

    public OnlyHorizontalStudWithFrameDataSelectionFilter(Document doc)
    {
        _doc = doc;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            if (elem != null)
            {
                // The frame is resolved through the stud's own document with the default
                // predicate. The stored document is passed only to the horizontal-stud lookup.
                var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                if (frame != null)
                {
                    var studType = frame.FindAnyHorizontalStudByBeamUid(elem.UniqueId, _doc);

                    //все стойки которые цепляются в случае любого стенового объекта
                    if (studType != null) return true;
                }
            }
        }
        catch
        {
            // ignored
        }

        // Null elements, studs without a frame, and failed lookups are rejected.
        return false;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }
}
