/*
 * Makes a deep copy of an object by serializing it to XML and deserializing it back as the same
 * type.
 */
using LanmeNo.Revit.Extentions;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ObjectCopier
    {
        public static T CloneXML<T>(this T source)
        {
            var jsonString = LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml<T>(source);
            return (T)LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(jsonString, typeof(T), true);
        }
    }
}
