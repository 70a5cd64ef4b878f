/*
 * Selection filter that lets a user pick only trusses whose truss type TrussUtils does not mark as
 * metal.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
#nullable disable
namespace LanmeNo.ElementUtils
{
    public class WoodTrussSelectionFilter : ISelectionFilter
    {
        public WoodTrussSelectionFilter()
        {
        }

        public bool AllowElement(Element element)
        {
            if (element != null && element is Truss)
            {
                try
                {
                    // Any exception while checking the truss type rejects the element.
                    return !TrussUtils.IsMetalTrussByMetalTrussParam((element as Truss).TrussType);
                }
                catch
                {
                }
            }
            return false;
        }

        public bool AllowReference(Reference r, XYZ point)
        {
            // References are never filtered; only AllowElement restricts picking.
            return true;
        }
    }
}
