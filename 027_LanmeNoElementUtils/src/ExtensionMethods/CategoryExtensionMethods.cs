/*
 * Classifies Revit categories as analytical, model or annotation by comparing their id with
 * CategoryUtils.analyticalCategoryIds and reading AllowsBoundParameters, and resolves the
 * BuiltInCategory of a category or element, falling back to INVALID.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils.ExtensionMethods
{
    public static class CategoryExtensionMethods
    {
        public static bool IsModelElementCategory(this Category c)
        {
            // Model means not analytical and accepting bound parameters, while annotation below
            // requires the opposite flag, so no category is both.
            return CategoryUtils.analyticalCategoryIds.All(id=>id != c.Id.IntOrLong()) && c.AllowsBoundParameters;
        }

        public static bool IsAnnotationCategory(this Category c)
        {
            return !CategoryUtils.analyticalCategoryIds.Any(id => id == c.Id.IntOrLong()) && !c.AllowsBoundParameters;
        }

        public static bool IsAnalyticalCategory(this Category c)
        {
            return CategoryUtils.analyticalCategoryIds.Any(id => id == c.Id.IntOrLong());
        }


        public static BuiltInCategory GetBuiltInCategory(this Element element)
        {
            // A null element, or an element without a category, gives INVALID.
            return element?.Category?.GetBuiltInCategory() ?? BuiltInCategory.INVALID;
        }

        public static BuiltInCategory GetBuiltInCategory(this Category category)
        {
            if (category == null || category.Id == ElementId.InvalidElementId)
            {
                return BuiltInCategory.INVALID;
            }

            return category.BuiltInCategory;
        }

    }
}
