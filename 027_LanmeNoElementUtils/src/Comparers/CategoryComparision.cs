/*
 * Treats two categories as the same when their ids match (null only equals null), so that the
 * categories of many elements can be listed once each.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.Comparers
{
    public class CategoryComparision : IEqualityComparer<Category>
    {
        public bool Equals(Category x, Category y)
        {
            if (x is null || y is null)
                return x is null && y is null;
            return x.Id == y.Id;
        }

        public int GetHashCode(Category obj) => obj?.Id?.GetHashCode() ?? 0;
    }
}
