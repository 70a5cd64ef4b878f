/*
 * Extension methods that collect values of type T by walking an object's properties through
 * reflection. The first uses ReflectionUtilsGeneric; the second uses
 * ReflectionUtilsFramingMissingTypesReport starting at depth 0. Both return an empty list instead
 * of throwing.
 */
using Autodesk.Revit.DB;
using AcReflection = System.Reflection;

namespace LanmeNo.ElementUtils.Utils
{
    public static class ReflectionUtilsWithExclude
    {
        public static List<T> FindPropertiesOfType<T>(this object obj) where T : class
        {
            try
            {
                // A fresh walker per call, so results from separate calls never mix.
                ReflectionUtilsGeneric<T> utils = new ReflectionUtilsGeneric<T>();
                utils.FindProperties(obj);
                return utils._found;
            }
            catch
            {
            }
            return new List<T>();
        }

        /// <summary>
        /// Used convert addition for Framing Missing Types Report
        /// </summary>
        public static List<T> FindPropertiesOfTypeFramingMissingTypesReport<T>(this object obj) where T : class
        {
            try
            {
                ReflectionUtilsFramingMissingTypesReport<T> utils = new ReflectionUtilsFramingMissingTypesReport<T>();
                utils.FindProperties(obj, 0);
                return utils._found;
            }
            catch
            {
            }
            return new List<T>();
        }
    }
}
