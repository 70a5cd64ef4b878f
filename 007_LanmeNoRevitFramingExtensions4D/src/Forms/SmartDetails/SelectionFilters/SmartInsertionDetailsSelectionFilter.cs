/*
 * Hands element checks to SmartDetailSupportedCategories.IsSuppordedDetail and treats any
 * exception as a rejection, while accepting every reference.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class SmartInsertionDetailsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // An exception from the support check makes the element unpickable instead of ending
            // the pick.
            try
            {
                return SmartDetailSupportedCategories.IsSuppordedDetail(elem);
            }
            catch{}
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
