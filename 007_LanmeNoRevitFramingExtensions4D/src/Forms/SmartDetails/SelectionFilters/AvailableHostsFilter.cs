/*
 * Lets the user pick the elements smart details can be inserted on: elements of a supported host
 * category. Every reference is accepted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class AvailableHostsFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            try
            {
                return elem != null && SmartDetailSupportedCategories.IsCategorySupported(elem);
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
