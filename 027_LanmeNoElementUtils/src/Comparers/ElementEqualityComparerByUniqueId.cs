/*
 * Treats two elements as the same when their unique ids match (null only equals null), so that a
 * set keeps each element of a document once, whichever object stands for it.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.Comparers
{
    public class ElementEqualityComparerByUniqueId<T> : IEqualityComparer<T> where T : Element
    {
        public bool Equals(T x, T y)
        {
            if (x is null || y is null)
                return x is null && y is null;
            return x.UniqueId == y.UniqueId;
        }

        public int GetHashCode(T obj) => obj?.UniqueId?.GetHashCode() ?? 0;
    }
}
