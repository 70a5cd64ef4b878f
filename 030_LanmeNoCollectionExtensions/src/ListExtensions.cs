/*
 * Provides a null-safe non-empty test for IList, which the IList count checks call; a null list
 * gives false.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CollectionExtensions
{
    public static class ListExtensions
    {
        public static void Remove<T>(this List<T> sequence, int from, int to)
        {
        }

        public static bool IsNotEmpty<T>(this IList<T> sequence)
        {
            return sequence != null && sequence.Count > 0;
        }     
    }
}
