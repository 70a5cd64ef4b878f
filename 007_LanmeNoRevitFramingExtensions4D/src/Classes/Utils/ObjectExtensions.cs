/*
 * Null checks written as calls on the object itself.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ObjectExtensions
    {
        public static bool IsNull(this object value)
        {
            return value == null;
        }

        public static bool IsNotNull(this object value)
        {
            return value != null;
        }
    }
}
