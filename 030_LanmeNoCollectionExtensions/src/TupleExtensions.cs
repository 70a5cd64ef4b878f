/*
 * Finds the element with the smallest or largest key in a sequence of reference-type items and
 * returns it paired with its key in a Tuple. Each key is computed once into a __Compare pair, and
 * then Aggregate keeps the winner. The sequence is enumerated twice: once for the emptiness test
 * and once for the aggregation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CollectionExtensions
{
    public static class TupleExtensions
    {
        public static Tuple<T, TCompare> GetMin<T, TCompare>(this IEnumerable<T> sequence, Func<T, TCompare> comparer)
            where T : class
            where TCompare : IComparable<TCompare>
        {
            // An empty sequence, or one whose first element is null, returns null before Aggregate
            // can throw on empty input.
            if (sequence.FirstOrDefault() == null)
                return null;

            var result = sequence
                .Select(i => new __Compare<T, TCompare>(i, comparer(i)))
                .Aggregate((i1, i2) => i2.Comparer.CompareTo(i1.Comparer) >= 0 ? i1 : i2);

            return new Tuple<T, TCompare>(result.Item, result.Comparer);
        }

        public static Tuple<T, TCompare> GetMax<T, TCompare>(this IEnumerable<T> sequence, Func<T, TCompare> comparer)
            where T : class
            where TCompare : IComparable<TCompare>
        {
            if (sequence.FirstOrDefault() == null)
                return null;

            var result = sequence
                .Select(i => new __Compare<T, TCompare>(i, comparer(i)))
                .Aggregate((i1, i2) => i2.Comparer.CompareTo(i1.Comparer) <= 0 ? i1 : i2);

            return new Tuple<T, TCompare>(result.Item, result.Comparer);
        }
    }
}
