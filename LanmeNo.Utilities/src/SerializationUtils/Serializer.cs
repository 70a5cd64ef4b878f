/*
 * Writes objects to XML text and reads them back with XmlSerializer, so that settings and element
 * information can be kept as strings (in extensible storage, files and the like).
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace LanmeNo.Utilities.SerializationUtils
{
    public static class Serializer
    {
        /// <summary>The object as XML text, written for its runtime type.</summary>
        public static string SerializeXml(object oSerializationObject)
        {
            XmlSerializer serializer = new XmlSerializer(oSerializationObject.GetType());
            using StringWriter writer = new StringWriter();
            serializer.Serialize(writer, oSerializationObject);
            return writer.ToString();
        }

        /// <summary>
        /// Reads an object of the given type: from the XML text itself when isXmlString is true,
        /// otherwise from the file the first argument names.
        /// </summary>
        public static object DeserializeXml(this string source, Type type, bool isXmlString)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using TextReader reader = isXmlString ? new StringReader(source) : new StreamReader(source);
            return serializer.Deserialize(reader);
        }

        /// <summary>
        /// Reads an object of the given type from the file (or, with isXmlString, the text) that
        /// source holds. With checkCanDeserialize a root element the type's serializer does not
        /// expect gives null instead of an exception.
        /// </summary>
        public static object DeserializeXml(Type type, string source, bool isXmlString = false, bool checkCanDeserialize = false)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using TextReader text = isXmlString ? new StringReader(source) : new StreamReader(source);
            using System.Xml.XmlReader reader = System.Xml.XmlReader.Create(text);
            if (checkCanDeserialize && !serializer.CanDeserialize(reader))
                return null;
            return serializer.Deserialize(reader);
        }

        /// <summary>Writes the object as XML, for its runtime type, to the file, replacing it.</summary>
        public static void SerializeXml(this object oSerializationObject, string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(oSerializationObject.GetType());
            using StreamWriter writer = new StreamWriter(fileName, false);
            serializer.Serialize(writer, oSerializationObject);
        }
        /// <summary>Writes the object with the given serializer to the file, replacing it.</summary>
        public static void SerializeXMLToFile(object oSerializationObject, string fileName, XmlSerializer serializer)
        {
            using StreamWriter writer = new StreamWriter(fileName, false);
            serializer.Serialize(writer, oSerializationObject);
        }

        /// <summary>A copy of the object made by writing it to XML and reading it back (its serialized state only).</summary>
        public static T CloneObjectByXmlSerialization<T>(this T source)
        {
            if (source == null)
                return default;
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using StringWriter writer = new StringWriter();
            serializer.Serialize(writer, source);
            using StringReader reader = new StringReader(writer.ToString());
            return (T)serializer.Deserialize(reader);
        }

        /// <summary>The object as XML text, written with the given serializer.</summary>
        public static string SerializeXmlToString(object oSerializationObject, XmlSerializer serializer)
        {
            using StringWriter writer = new StringWriter();
            serializer.Serialize(writer, oSerializationObject);
            return writer.ToString();
        }

        /// <summary>A deep copy of the object, made by writing it to XML and reading it back.</summary>
        public static T CloneObjectByXml<T>(T source)
        {
            return (T)DeserializeXml(SerializeXml(source), source.GetType(), true);
        }
    }
}
