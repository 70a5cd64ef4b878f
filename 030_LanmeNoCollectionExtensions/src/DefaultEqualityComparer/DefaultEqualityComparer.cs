/*
 * Equality comparer that defers to object.Equals, so two nulls compare equal; hashing uses the
 * item's own GetHashCode.
 */
using System.Collections.Generic;

namespace LanmeNo.CollectionExtensions.DefaultEqualityComparer
{
    public class DefaultEqualityComparer<T> : IEqualityComparer<T>
    {
        public bool Equals(T x, T y)
        {
            return object.Equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return obj.GetHashCode();
        }
    }
}
