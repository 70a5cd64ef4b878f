/*
 * An equality comparer that uses each value's own Equals and GetHashCode, giving default equality
 * wherever an IEqualityComparer is needed.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.InsertExtensions.Common.EqualityComparers
{
    public class DefaultEqualityComparer<T> : IEqualityComparer<T>
    {
        public bool Equals(T x, T y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(T obj)
        {
            return obj.GetHashCode();
        }
    }
}
