using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the parts of any layer that carry no frame.
/// </summary>
public class NonFramedPartSelectionFilter : ISelectionFilter
{
    public bool AllowElement(Element elem)
    {
        try
        {
            return elem is Part part && !TotalFrameUtils.HasFrameInfo(part);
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
