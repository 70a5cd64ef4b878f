/*
 * Checks on enum values that may come from outside the enum's own list, such as numbers read from
 * a file or handed over by the host.
 */
using System;

namespace LanmeNo.Utilities.EnumUtils
{
    public static class EnumerationExtensions
    {
        /// <summary>True when value (of the enum type or its underlying number type) names one of enumType's members.</summary>
        public static bool IsEnumDefined(Type enumType, object value)
        {
            try
            {
                return value != null && Enum.IsDefined(enumType, value);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
