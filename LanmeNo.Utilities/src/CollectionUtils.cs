/*
 * Null-tolerant checks on collections.
 */
using System.Collections.Generic;

namespace LanmeNo.Utilities
{
    public static class CollectionUtils
    {
        /// <summary>True for a null list and for a list without items.</summary>
        public static bool IsNullOrEmptyIList<T>(this IList<T> list) => list == null || list.Count == 0;

        /// <summary>True for a null sequence and for a sequence without items.</summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !System.Linq.Enumerable.Any(source);

        /// <summary>True for a null sequence and for a sequence without items.</summary>
        public static bool IsEmpty<T>(IEnumerable<T> source) => source == null || !System.Linq.Enumerable.Any(source);

        /// <summary>Whether the list is null or has no items.</summary>
        public static bool IsEmptyIList<T>(this IList<T> list) => list == null || list.Count == 0;

    

        /// <summary>True for a null sequence and for a sequence without items.</summary>
        public static bool IsNullOrEmptyList<T>(this IEnumerable<T> source) => source == null || !System.Linq.Enumerable.Any(source);
    }
}
