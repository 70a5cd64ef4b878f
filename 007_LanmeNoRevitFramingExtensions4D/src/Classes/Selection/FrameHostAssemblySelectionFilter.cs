/*
 * Lets the user pick only assembly instances with at least one member that
 * HostObjectSelectionFilter accepts; references are never selectable.
 */
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

public class FrameHostAssemblySelectionFilter : ISelectionFilter
{
    private readonly HostObjectSelectionFilter _frameHostFilter = new();


    public bool AllowElement(Element element)
    {
        // A non-assembly element is rejected before any members are read.
        return element is AssemblyInstance ass
               && ass.GetMembers().Any(x =>
                   _frameHostFilter.AllowElement(x));
    }

    public bool AllowReference(Reference refer, XYZ point) =>
        false;
}
