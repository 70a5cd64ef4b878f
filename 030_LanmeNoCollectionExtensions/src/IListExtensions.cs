/*
 * Index-based helpers for IList: a lazy reverse iterator, moving one item a single step by
 * swapping it with its neighbour, and count comparisons. MoveUp and MoveDown find the item by
 * IndexOf, so only its first occurrence moves. Both leave the list unchanged when the item is
 * already at that end. The count checks return false for a null or empty list before Count is
 * compared.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.CollectionExtensions
{
    public static class IListExtensions
    {
        public static IEnumerable<T> Reverse<T>(this IList<T> sequence)
        {
            // Reads by index from the end on each enumeration, without a copy, so changes to the
            // list show up in later enumerations.
            for (int i = sequence.Count - 1; i >= 0; i--)
                yield return sequence[i];
        }

        public static void MoveUp<T>(this IList<T> sequence, T item)
        {
            var index = sequence.IndexOf(item);
            if (index == -1)
                throw new ArgumentException("item was not found in the list", "item");

            // Index 0 is already the top; returning here avoids a swap with index -1.
            if (index == 0)
                return;

            sequence.MoveBy(index, -1);
        }

        public static void MoveDown<T>(this IList<T> sequence, T item)
        {
            var index = sequence.IndexOf(item);
            if (index == -1)
                throw new ArgumentException("item was not found in the list", "item");

            // Same guard at the bottom end, so the swap never reaches index Count.
            if (index == sequence.Count - 1)
                return;
            
            sequence.MoveBy(index, 1);
        }

        /// <summary>
        /// Swaps the item with the one count positions away rather than shifting the items in
        /// between: MoveBy(0, 2) on [a, b, c] gives [c, b, a]. Range checks are left to the list's
        /// indexer.
        /// </summary>
        public static void MoveBy<T>(this IList<T> sequence, int index, int count)
        {
            sequence.SwapIndexes(index, index + count);
        }

        public static void SwapIndexes<T>(this IList<T> sequence, int ind1, int ind2)
        {
            var val1 = sequence[ind1];
            sequence[ind1] = sequence[ind2];
            sequence[ind2] = val1;
        }

        public static bool CountIs<T>(this IList<T> collection, int count)
        {
            return collection.IsNotEmpty() && collection.Count == count;
        }

        public static bool CountIsLess<T>(this IList<T> collection, int count)
        {
            return collection.IsNotEmpty() && collection.Count < count;
        }

        public static bool CountIsMore<T>(this IList<T> collection, int count)
        {
            return collection.IsNotEmpty() && collection.Count > count;
        }
        
        public static bool CountIsLessOrEqual<T>(this IList<T> collection, int count)
        {
            return collection.IsNotEmpty() && (collection.Count == count || collection.Count < count);
        }
        
        public static bool CountIsMoreOrEqual<T>(this IList<T> collection, int count)
        {
            return collection.IsNotEmpty() && (collection.Count == count || collection.Count > count);
        }
    }
}
