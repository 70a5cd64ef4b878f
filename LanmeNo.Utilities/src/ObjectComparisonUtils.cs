/*
 * Value comparison of two objects property by property (parts and operations of a CNC job that were built apart and
 * stand for the same thing).
 */
using System.Collections;
using System.Linq;
using System.Reflection;

namespace LanmeNo.Utilities
{
    public static class ObjectComparisonUtils
    {
        /// <summary>
        /// True when both are null, or both are of the same type and every readable property not named in
        /// ignorePropertyNames holds equal values. onlyPublic limits the comparison to public properties; with recursive,
        /// property values that are objects or collections are compared the same way (with the same names ignored),
        /// else by Equals. Collections compare item by item, in order.
        /// </summary>
        public static bool CompareObjectsByProperties(this object self, object other, bool onlyPublic = true,
            bool recursive = false, params string[] ignorePropertyNames)
        {
            if (ReferenceEquals(self, other))
                return true;
            if (self == null || other == null || self.GetType() != other.GetType())
                return false;
            var type = self.GetType();
            if (IsPlainValue(type))
                return self.Equals(other);
            if (self is IEnumerable selfItems && other is IEnumerable otherItems)
                return CompareItems(selfItems, otherItems, onlyPublic, recursive, ignorePropertyNames);

            var flags = BindingFlags.Instance | BindingFlags.Public | (onlyPublic ? 0 : BindingFlags.NonPublic);
            foreach (var property in type.GetProperties(flags))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0
                    || (ignorePropertyNames != null && ignorePropertyNames.Contains(property.Name)))
                    continue;
                var value = property.GetValue(self);
                var otherValue = property.GetValue(other);
                bool equal = recursive
                    ? value.CompareObjectsByProperties(otherValue, onlyPublic, true, ignorePropertyNames)
                    : Equals(value, otherValue);
                if (!equal)
                    return false;
            }
            return true;
        }

        private static bool CompareItems(IEnumerable selfItems, IEnumerable otherItems, bool onlyPublic, bool recursive,
            string[] ignorePropertyNames)
        {
            var first = selfItems.Cast<object>().ToList();
            var second = otherItems.Cast<object>().ToList();
            if (first.Count != second.Count)
                return false;
            for (int i = 0; i < first.Count; i++)
            {
                bool equal = recursive
                    ? first[i].CompareObjectsByProperties(second[i], onlyPublic, true, ignorePropertyNames)
                    : Equals(first[i], second[i]);
                if (!equal)
                    return false;
            }
            return true;
        }

        private static bool IsPlainValue(System.Type type) =>
            type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
            || type == typeof(System.DateTime) || type == typeof(System.Guid);
    }
}
