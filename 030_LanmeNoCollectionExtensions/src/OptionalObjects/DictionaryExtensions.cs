/*
 * Wraps Dictionary.TryGetValue so a lookup returns Some with the stored value, or None when the
 * key is absent; a key mapped to null gives Some holding null.
 */
using System.Collections.Generic;

namespace LanmeNo.CollectionExtensions.OptionalObjects
{
    public static class DictionaryExtensions
    {
        public static Option<TValue> TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary.TryGetValue(key, out var value))
                return Option.Some(value);

            return Option.None<TValue>();
        }
    }
}
