/*
 * Null-tolerant checks on collections, and the items lists share.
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

        /// <summary>The items every one of the lists holds (a null list holds none); empty for no lists.</summary>
        public static List<T> GetCommonList<T>(List<List<T>> lists)
        {
            var common = new List<T>();
            if (lists == null || lists.Count == 0)
                return common;
            common.AddRange(lists[0] ?? new List<T>());
            foreach (var list in lists)
                common = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Intersect(common, list ?? new List<T>()));
            return common;
        }
    }
}
