using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>Lets the user pick the host objects a frame is made in: walls, floors, roofs and ceilings.</summary>
public class HostObjectSelectionFilter : ISelectionFilter
{
    public bool AllowElement(Element element) =>
        element is Wall || element is Floor || element is RoofBase || element is Ceiling;

    public bool AllowReference(Reference refer, XYZ point) =>
        false;
}
