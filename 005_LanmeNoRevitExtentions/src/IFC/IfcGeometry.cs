/*
 * Geometry checks for elements picked for the IFC tools.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.IFC
{
    public static class IfcGeometry
    {
        /// <summary>
        /// True when the element of the given category is itself an MEP curve (pipe, duct, cable
        /// tray, conduit): already native, so IfcFilter leaves it out of the selection.
        /// </summary>
        public static bool ContainsMepCurve(Element element, BuiltInCategory bic)
        {
            return element is MEPCurve && element.Category != null && element.Category.BuiltInCategory == bic;
        }
    }
}
