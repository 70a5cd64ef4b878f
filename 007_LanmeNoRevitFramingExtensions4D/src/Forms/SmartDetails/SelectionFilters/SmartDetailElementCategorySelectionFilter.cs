/*
 * Admits element instances whose category is in a set built from one category or supplied by the
 * caller. Generic Model instances must also come from one-level- or two-level-based families.
 * References are never allowed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Utilities.Extensions;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class SmartDetailElementCategorySelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// The second constructor keeps the caller's set without copying it, so later changes the
        /// caller makes to that set change what this filter accepts.
        /// </summary>
        private readonly HashSet<BuiltInCategory> _allowedCategories;

        public SmartDetailElementCategorySelectionFilter(BuiltInCategory bic)
        {
            _allowedCategories = new HashSet<BuiltInCategory> { bic };
        }
        public SmartDetailElementCategorySelectionFilter(HashSet<BuiltInCategory> allowedCategories)
        {
            this._allowedCategories = allowedCategories;
        }

        public virtual bool AllowElement(Element element)
        {
            // Element types and elements without a category are rejected before any category
            // comparison.
            if (element != null && !(element is ElementType) && element.Category != null)
            {
                foreach (BuiltInCategory b in _allowedCategories)
                {
                    if ((int)b == element.Category.Id.IntOrLong())
                    {
                        if (b == BuiltInCategory.OST_GenericModel)
                        {
                            FamilyInstance fi = element as FamilyInstance;
                            // A Generic Model element that is not a FamilyInstance has no family
                            // placement type to check, so it is rejected.
                            if (fi == null)
                                return false;
                            // Any other placement type, for example work-plane based, is rejected
                            // even though the category matches.
                            if (fi.Symbol.Family.FamilyPlacementType != FamilyPlacementType.TwoLevelsBased && fi.Symbol.Family.FamilyPlacementType != FamilyPlacementType.OneLevelBased)
                                return false;
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
