/*
 * Compares pairs item by item, each item with its own comparer.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.InsertExtensions.Common.EqualityComparers
{
    public class TupleEqualityComparer<T1, T2> : IEqualityComparer<Tuple<T1, T2>>
    {
        /// <summary>
        /// Neither comparer is checked for null; each is used for its own item in both Equals and
        /// GetHashCode.
        /// </summary>
        private readonly IEqualityComparer<T1> _item1Comparer;
        private readonly IEqualityComparer<T2> _item2Comparer;

        public TupleEqualityComparer(IEqualityComparer<T1> item1Comparer, IEqualityComparer<T2> item2Comparer)
        {
            _item1Comparer = item1Comparer;
            _item2Comparer = item2Comparer;
        }

        public bool Equals(Tuple<T1, T2> x, Tuple<T1, T2> y)
        {
            // Also covers two null pairs, which count as equal.
            if (ReferenceEquals(x, y))
                return true;
            // Only one of the pairs is null here, so they differ.
            if (x == null || y == null)
                return false;
            return _item1Comparer.Equals(x.Item1, y.Item1) && _item2Comparer.Equals(x.Item2, y.Item2);
        }

        public int GetHashCode(Tuple<T1, T2> obj)
        {
            // Uses the same item comparers as Equals, so pairs they call equal hash alike; obj
            // must not be null.
            return HashCode.Combine(_item1Comparer.GetHashCode(obj.Item1), _item2Comparer.GetHashCode(obj.Item2));
        }
    }
}
