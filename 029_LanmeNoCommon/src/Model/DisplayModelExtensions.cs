/*
 * Wraps any value as a displayed item, with the name shown for it and, unless given, the value's
 * text as its id.
 */
namespace LanmeNo.Common.Model {
    public static class DisplayModelExtensions {
        public static DisplayModel<T> ToDisplayModel<T>(this T value, string name) {
            return new DisplayModel<T>(value?.ToString(), name, value);
        }

        public static DisplayModel<T> ToDisplayModel<T>(this T value, string id, string name) {
            return new DisplayModel<T>(id, name, value);
        }
    }
}
