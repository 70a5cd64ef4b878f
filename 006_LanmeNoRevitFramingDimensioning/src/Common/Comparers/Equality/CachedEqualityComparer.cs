/*
 * Equality comparers for sets and lookups. One compares items by a derived value computed once per
 * item id; the other requires every comparer in a list to agree. The cached base keeps two
 * dictionaries keyed by GetId, so GetValue runs at most once per id for the comparer's lifetime,
 * and later changes to an item are not seen. The composite combines member hash codes by XOR, so
 * items equal under all members hash alike.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using System;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality
{
    /// <summary>
    /// Subclasses supply GetId, which must identify an item stably, and GetValue, the value that
    /// decides equality.
    /// </summary>
    public abstract class CachedByValueEqualityComparer<T, TValue> : IEqualityComparer<T>
    {
        private readonly IDictionary<object, TValue> _cahcedValues;
        private readonly IDictionary<object, int> _cachedHashCodes;
        protected abstract TValue GetValue(T item);
        protected abstract object GetId(T item);

        public CachedByValueEqualityComparer()
        {
            _cahcedValues = new Dictionary<object, TValue>();
            _cachedHashCodes = new Dictionary<object, int>();
        }

        public bool Equals(T x, T y)
        {
            // Object.Equals treats two null values as equal and otherwise uses the values' own
            // Equals.
            return Object.Equals(GetCahcedValue(x), GetCahcedValue(y));
        }

        public int GetHashCode(T obj)
        {
            return GetCachedHashCode(obj);
        }

        private TValue GetCahcedValue(T item)
        {
            var id = GetId(item);

            if (!_cahcedValues.ContainsKey(id))
            {
                _cahcedValues.Add(id, GetValue(item));
            }

            return _cahcedValues[id];
        }

        private int GetCachedHashCode(T item)
        {
            var id = GetId(item);

            if (!_cachedHashCodes.ContainsKey(id))
            {
                var value = GetCahcedValue(item);
                // A null value hashes to 0, consistent with two nulls being equal.
                _cachedHashCodes.Add(id, value != null ? value.GetHashCode() : 0);
            }

            return _cachedHashCodes[id];
        }
    }

    public class AndCompositeEqualityComparer<T> : IEqualityComparer<T>
    {
        public List<IEqualityComparer<T>> EqualityComparers { get; private set; }

        public AndCompositeEqualityComparer(IEnumerable<IEqualityComparer<T>> equalityComparers)
        {
            // Throws when the sequence is empty or its first comparer is null; later entries are
            // not checked.
            if (null == equalityComparers.FirstOrDefault())
            {
                throw new ArgumentNullException("Collection of comparers cannot have null values and must have at least one comparer in the collection.");
            }

            EqualityComparers = equalityComparers.ToList();
        }

        public bool Equals(T x, T y)
        {
            var result = true;

            foreach(var item in EqualityComparers)
            {
                // Stops after the first comparer that returns false.
                if (!result)
                {
                    break;
                }

                result &= item.Equals(x, y);
            }

            return result;
        }

        public int GetHashCode(T obj)
        {
            var hashCode = EqualityComparers[0].GetHashCode(obj);

            foreach(var item in EqualityComparers.Skip(1))
            {
                hashCode ^= item.GetHashCode(obj);
            }

            return hashCode;
        }
    }
}
