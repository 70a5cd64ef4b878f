/*
 * LINQ-style extensions for iterating, building sets, filtering, counting and testing emptiness on
 * sequences. Most are plain foreach loops. The iterator methods (DistinctByExt, FindAllExt) use
 * yield, so their work runs only when the result is enumerated, and that includes the argument
 * checks in the comparer overload of DistinctByExt. The emptiness checks accept null and treat it
 * as empty, and the dictionary helpers build on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        public static void ForEachExt<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            foreach (var v in enumeration)
                action(v);
        }

        public static void ForEachExt<T>(this IEnumerable<T> sequence, Action<T, int> action)
        {
            // Post-increment passes 0 to the first item, so the index is zero-based.
            var counter = 0;
            foreach (var i in sequence)
                action(i, counter++);
        }


        public static HashSet<T> ToHashSetExt<T>(this IEnumerable<T> sequence)
        {
            // DefaultEqualityComparer compares items through object.Equals.
            return ToHashSetExt(sequence, new DefaultEqualityComparer.DefaultEqualityComparer<T>());
        }

        public static HashSet<T> ToHashSetExt<T>(this IEnumerable<T> sequence, IEqualityComparer<T> equalityComparer)
        {
            var set = new HashSet<T>(equalityComparer);
            // HashSet.Add returns false for an item already present, so duplicates are dropped
            // silently and the first occurrence is kept.
            sequence.ForEachExt(i => set.Add(i));
            return set;
        }


        public static IEnumerable<T> OfOneExt<T>(this T item)
        {
            // The list always has exactly one element, even when item is null.
            return new List<T> { item };
        }

        public static IEnumerable<TSource> DistinctByExt<TSource, TKey>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector)
        {
            var seenKeys = new HashSet<TKey>();
            foreach (var element in source)
            {
                // Add returns false for a key already seen, so only the first element with each
                // key is yielded; for keys 1, 2, 1 the first two elements come out. The default
                // equality of TKey applies here.
                if (seenKeys.Add(keySelector(element)))
                    yield return element;
            }
        }

        public static IEnumerable<TSource> DistinctByExt<TSource, TKey>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector, IEqualityComparer<TKey> comparer)
        {
            // Because this method is an iterator, these exceptions surface on the first MoveNext,
            // not when the method is called.
            if (source == null)
                throw new ArgumentNullException("source");
            if (keySelector == null)
                throw new ArgumentNullException("keySelector");
            var knownKeys = new HashSet<TKey>(comparer);
            foreach (var element in source)
            {
                if (knownKeys.Add(keySelector(element)))
                    yield return element;
            }
        }


        public static IEnumerable<T> WhereNotNullExt<T>(this IEnumerable<T> sequence)
        {
            // For a non-nullable value type T the comparison is always true, so nothing is
            // removed.
            return sequence.Where(i => i != null);
        }

        public static IEnumerable<TCast> WhereNotNullCastExt<TCast>(this IEnumerable<object> sequence)
            where TCast : class
        {
            // The as cast turns elements of other types into null, so the filter drops them along
            // with any nulls already present.
            return sequence.Select(i => i as TCast).WhereNotNullExt();
        }


        public static IEnumerable<T> FindAllExt<T>(this IEnumerable<T> source, Predicate<T> predicate)
        {
            foreach (var item in source)
            {
                if (predicate(item))
                    yield return item;
            }
        }

        public static T FindFirstExt<T>(this IEnumerable<T> sequence, Predicate<T> predicate)
        {
            foreach (var i in sequence)
            {
                if (predicate(i))
                    return i;
            }

            // When nothing matches, the caller gets default(T), which cannot be told apart from a
            // matching item equal to the default.
            return default;
        }
        /// <summary>
        /// Counts by walking a non-generic enumerator, and a null source gives 0. An exception
        /// thrown during enumeration ends the count and returns the number counted so far.
        /// </summary>
        public static int CountItemsExt(this IEnumerable source)
        {
            var count = 0;

            try
            {
                if (source != null)
                {
                    var counter = source.GetEnumerator();
                    while (counter.MoveNext())
                        count++;
                }
            }
            catch
            {
                // ignored
            }

            return count;

        }


        /// <summary>
        /// Contains uses default equality, and an empty argument list always gives false.
        /// </summary>
        public static bool In<T>(this T item, params T[] items)
        {
            return items.Contains(item);
        }

        public static bool AllNonEmpty<T>(this IEnumerable<T> sequence, Func<T, bool> predicate)
        {
            // nonEmpty stays false when there are no items, so an empty sequence gives false,
            // whereas Enumerable.All gives true. The first item that fails the predicate returns
            // false at once.
            var nonEmpty = false;
            foreach (var item in sequence)
            {
                if (!predicate(item))
                    return false;

                nonEmpty = true;
            }

            return nonEmpty;
        }

        public static bool IsEmpty<T>(this IEnumerable<T> sequence)
        {
            if (sequence == null)
                return true;

            // Any stops after the first element, so the sequence is never fully enumerated.
            return !sequence.Any();
        }

        public static bool IsNotEmpty<T>(this IEnumerable<T> sequence)
        {
            if (sequence == null)
                return false;

            return sequence.Any();
        }

        public static bool IsSingleItem<T>(this IEnumerable<T> sequence)
        {
            if (sequence == null)
                return false;

            return sequence.Take(2).Count() == 1;
        }
    }
}
