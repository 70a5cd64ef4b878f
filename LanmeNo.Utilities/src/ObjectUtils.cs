/*
 * Null checks written as calls on the object (data.IsNotNull()).
 */
namespace LanmeNo.Utilities
{
    public static class ObjectUtils
    {
        public static bool IsNull<T>(this T value) where T : class => value == null;

        public static bool IsNotNull<T>(this T value) where T : class => value != null;
    }
}
