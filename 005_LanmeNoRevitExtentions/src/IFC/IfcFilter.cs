/*
 * A Revit selection filter that accepts only element instances whose category matches one of the
 * given built-in categories. Element types, elements without a category, and elements for which
 * IfcGeometry.ContainsMepCurve returns true are rejected. References are never selectable.
 */
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Common;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.Extentions.IFC
{
    public class IfcFilter : ISelectionFilter
    {
        protected BuiltInCategory[] _allowedCategories;

        public IfcFilter(BuiltInCategory[] allowedCategories, bool chekForInstance = false)
        {
            _allowedCategories = allowedCategories;
        }

        public virtual bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element is ElementType) { return false; }
                if (element.Category != null)
                {
                    foreach (BuiltInCategory bic in _allowedCategories)
                    {
                        // The enum's integer value is compared with the category id. The MEP-curve
                        // check runs only for the category that matched.
                        if ((int)bic == element.Category.Id.IntOrLong())
                        {
                            if (IfcGeometry.ContainsMepCurve(element, bic)) { return false; }

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool AllowReference(global::Autodesk.Revit.DB.Reference refer, global::Autodesk.Revit.DB.XYZ point)
        {
            return false;
        }
    }
}
