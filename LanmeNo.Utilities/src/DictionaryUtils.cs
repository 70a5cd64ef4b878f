/*
 * A dictionary of lists used as a multi-map. Written from its caller (007 StudLineModifier).
 */
using System.Collections.Generic;

namespace LanmeNo.Utilities
{
    public static class DictionaryUtils
    {
        /// <summary>Appends the value to the key's list, starting the list when the key is new.</summary>
        public static void AddValue<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (!dictionary.TryGetValue(key, out var values))
            {
                values = new List<TValue>();
                dictionary.Add(key, values);
            }
            values.Add(value);
        }
    }
}
