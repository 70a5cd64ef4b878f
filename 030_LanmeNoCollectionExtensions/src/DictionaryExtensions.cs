/*
 * Merges dictionaries and answers, for a single key, whether a dictionary holds a usable value
 * there. Merge copies every pair into a new dictionary in argument order. The emptiness checks
 * treat a null dictionary and a missing key the same as an empty value. The sequence overloads
 * then hand the stored collection to the IsEmpty extension. Each IsNot form is the plain negation
 * of its matching check.
 */
using System.Collections.Generic;

namespace LanmeNo.CollectionExtensions
{
    public static class DictionaryExtensions
    {
        public static Dictionary<TKey, TValue> Merge<TKey, TValue>(params Dictionary<TKey, TValue>[] dictionaries)
        {
            var merged = new Dictionary<TKey, TValue>();
            foreach (var dic in dictionaries)
            {
                // The indexer assignment overwrites instead of throwing, so a key found in several
                // inputs keeps the value from the last one; merging {a:1} and {a:2} gives {a:2}.
                foreach (var pair in dic)
                    merged[pair.Key] = pair.Value;
            }

            return merged;
        }
        public static bool IsValueEmpty<TKey, T>(this Dictionary<TKey, T> dic, TKey key)
        {
            if (dic == null)
                return true;
            
            if (!dic.ContainsKey(key))
                return true;

            // For a non-nullable value type T this comparison is always false, so a stored 0 still
            // counts as present.
            return dic[key] == null;
        }
        public static bool IsNotEmpty<TKey, T>(this Dictionary<TKey, T> dic, TKey key)
        {
            return !dic.IsValueEmpty(key);
        }
        public static bool IsEmptySequence<TKey, T>(this Dictionary<TKey, IEnumerable<T>> dic, TKey key)
        {
            if (dic == null)
                return true;

            if (!dic.ContainsKey(key))
                return true;

            // The stored sequence may itself be null, and IsEmpty treats that as empty too.
            return dic[key].IsEmpty();
        }
        /// <summary>
        /// Separate overloads are needed because Dictionary is invariant: a Dictionary&lt;TKey,
        /// List&lt;T&gt;&gt; cannot be passed where a Dictionary&lt;TKey, IEnumerable&lt;T&gt;&gt;
        /// is expected.
        /// </summary>
        public static bool IsEmptySequence<TKey, T>(this Dictionary<TKey, ICollection<T>> dic, TKey key)
        {
            if (dic == null)
                return true;

            if (!dic.ContainsKey(key))
                return true;
            
            return dic[key].IsEmpty();
        }
        public static bool IsEmptySequence<TKey, T>(this Dictionary<TKey, IList<T>> dic, TKey key)
        {
            if (dic == null)
                return true;

            if (!dic.ContainsKey(key))
                return true;
            
            return dic[key].IsEmpty();
        }
        public static bool IsEmptySequence<TKey, T>(this Dictionary<TKey, List<T>> dic, TKey key)
        {
            if (dic == null)
                return true;

            if (!dic.ContainsKey(key))
                return true;
            
            return dic[key].IsEmpty();
        }
        public static bool IsNotEmptySequence<TKey, T>(this Dictionary<TKey, IEnumerable<T>> dic, TKey key)
        {
            return !dic.IsEmptySequence(key);
        }
        public static bool IsNotEmptySequence<TKey, T>(this Dictionary<TKey, ICollection<T>> dic, TKey key)
        {
            return !dic.IsEmptySequence(key);
        }
        public static bool IsNotEmptySequence<TKey, T>(this Dictionary<TKey, IList<T>> dic, TKey key)
        {
            return !dic.IsEmptySequence(key);
        }
        public static bool IsNotEmptySequence<TKey, T>(this Dictionary<TKey, List<T>> dic, TKey key)
        {
            return !dic.IsEmptySequence(key);
        }
    }
}
