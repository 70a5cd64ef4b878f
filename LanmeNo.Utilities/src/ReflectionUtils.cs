/*
 * Copies values between objects by reflection, so that a class that gains a member needs no new
 * copy code: all fields of one object into another of the same type, a shallow clone, and the
 * properties a base class declares from a base instance into a derived one.
 */
using System.Reflection;

namespace LanmeNo.Utilities
{
    public static class ReflectionUtils
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Copies every field of source, its base classes' included, into target.
        /// </summary>
        public static void CloneObject<T>(T target, T source)
        {
            if (target == null || source == null)
                return;

            for (var type = typeof(T); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(InstanceFields | BindingFlags.DeclaredOnly))
                    field.SetValue(target, field.GetValue(source));
            }
        }

        /// <summary>
        /// A shallow copy of source: a new object of the same type whose fields hold source's values.
        /// </summary>
        public static T CloneObject<T>(T source)
        {
            if (source == null)
                return default;

            var memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return (T)memberwiseClone.Invoke(source, null);
        }

        /// <summary>
        /// Sets on target every public property that TBase declares or inherits and that can be read
        /// and written, to its value on source.
        /// </summary>
        public static void CopyBaseClassValuesToDerivedClass<TBase, TDerived>(this TBase source, TDerived target) where TDerived : TBase
        {
            if (source == null || target == null)
                return;

            foreach (var property in typeof(TBase).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(target, property.GetValue(source));
            }
        }
    }
}
