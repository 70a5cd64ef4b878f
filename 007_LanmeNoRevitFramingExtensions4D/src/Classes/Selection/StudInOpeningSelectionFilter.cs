using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the frame members that belong to an opening (their stud info names the opening).
/// </summary>
public class StudInOpeningSelectionFilter : ISelectionFilter
{
    private readonly ISelectionFilter _studFilter = new StudSelectionFilter();

    public bool AllowElement(Element elem)
    {
        try
        {
            return _studFilter.AllowElement(elem) && StudInfo.StudInfoHasOpeningData(elem);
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
