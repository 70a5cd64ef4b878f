/*
 * Passes an element only when StudSelectionFilter accepts it and a
 * LocationLineByVectorSelectionFilter set to the Z axis accepts its location line; any exception
 * rejects it, and references never pass.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the frame members whose location line is vertical.
/// </summary>
public class VerticalLocationLineSelectionFilter : ISelectionFilter
{
    private readonly ISelectionFilter _studFilter = new StudSelectionFilter();
    private readonly LocationLineByVectorSelectionFilter _verticalFilter = new LocationLineByVectorSelectionFilter(XYZ.BasisZ);

    public bool AllowElement(Element elem)
    {
        try
        {
            // The stud check runs first, and && skips the vertical test for elements that are not
            // frame members.
            return _studFilter.AllowElement(elem) && _verticalFilter.AllowElement(elem);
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
