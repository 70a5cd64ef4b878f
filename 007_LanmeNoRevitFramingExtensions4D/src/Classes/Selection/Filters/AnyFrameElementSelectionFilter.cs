/*
 * Lets the user pick any member of a frame.
 * Written from its callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class AnyFrameElementSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            try
            {
                return ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem) != null;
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
