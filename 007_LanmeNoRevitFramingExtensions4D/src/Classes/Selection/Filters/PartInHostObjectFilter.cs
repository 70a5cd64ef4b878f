/*
 * Lets the user pick parts divided from a host object (wall, floor, roof).
 * Written from its callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils.PartUtilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class PartInHostObjectFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            try
            {
                return elem is Part part && part.GetPartParent() is HostObject;
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
