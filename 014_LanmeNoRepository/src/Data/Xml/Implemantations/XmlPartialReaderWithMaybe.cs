/*
 * Reads and replaces one named element inside XML files whose paths are given per call, treating
 * the element as a serialized T and reporting results through Maybe. DeserializeItem extracts the
 * element's inner XML into a standalone document and deserializes it with XmlSerializer.
 * DeserializeItems does this for each path in order and keeps the values passed to Do.
 * SerializeItem writes the item as a fragment and swaps it into the file through a temporary copy;
 * a failed swap restores the original and rethrows.
 */
using LanmeNo.Repository.Data.Xml.Interfaces;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Text; using LanmeNo.CollectionExtensions;

namespace LanmeNo.Repository.Data.Xml.Implemantations {
    public class XmlPartialReaderWithMaybe<T> : IXmlReaderWithMaybe<T> where T : class {
        private string _elementName;

        public XmlPartialReaderWithMaybe(string elementName) {
            _elementName = elementName;
        }

        public List<T> DeserializeItems(IEnumerable<string> fullPaths)
        {
            List<T> items = new List<T>();
            foreach (var oneFile in fullPaths)
            {
                DeserializeItem(oneFile).Do(c => items.Add(c));
            }

            return items;
        }

        /// <summary>
        /// Any exception while reading the file, including a missing file, gives None. Once the
        /// file is read, the result is Some of whatever Deserialize returns, which is null on a
        /// parse failure.
        /// </summary>
        public Maybe<T> DeserializeItem(string fullPath) {
            StringBuilder xmlPart = new StringBuilder();
            try
            {
                xmlPart = ReadXml(fullPath, _elementName);
            }
            catch(Exception)
            {
                return Maybe<T>.None();
            }

            return Maybe<T>.Some(Deserialize(xmlPart.ToString()));
        }

        public void SerializeItem(T item, string fullPath)
        {
            // The temporary name is picked before serializing. Nothing moves unless Serialize
            // yields a value, so a serializer error leaves the file untouched.
            string tempFullPath = GetNonExistingFile(fullPath);
            Serialize(item).Do(s =>
            {
                // Errors from this move, such as a missing source file, are not caught here and
                // reach the caller.
                File.Move(fullPath, tempFullPath);
                try
                {
                    TransformXml(tempFullPath, fullPath, _elementName, s);
                    File.Delete(tempFullPath);
                }
                catch
                {
                    // Removes any partly written output and moves the original back, then rethrows
                    // so the caller sees the failure.
                    if (File.Exists(fullPath))
                        File.Delete(fullPath);

                    File.Move(tempFullPath, fullPath);
                    throw;
                }
            });
        }

        private string GetStarting()
        {
            return "<?xml version=\"1.0\" ?>";
        }

        private string GetStartingNode(string elementName)
        {
            return string.Format("<{0} >", elementName);
        }

        private string GetEndingNode(string elementName)
        {
            return string.Format("</{0} >", elementName);
        }

        /// <summary>
        /// DeserializeItem passes _elementName, so the opening tag, built from the parameter, and
        /// the search and closing tag, which use the field, name the same element. With no match
        /// the text ends after the opening tag, and deserialization returns null.
        /// </summary>
        public StringBuilder ReadXml(string fullPath, string elementName) {
            var xmlPart = new StringBuilder();
            xmlPart.Append(GetStarting());
            xmlPart.Append(GetStartingNode(elementName));
            using (Stream stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read)) {
                using (XmlReader reader = XmlReader.Create(stream)) {

                    while (reader.LocalName != _elementName && !reader.EOF)
                    {
                        reader.Read();
                    }

                    if (reader.LocalName == _elementName)
                    {
                        xmlPart.Append(reader.ReadInnerXml());
                        xmlPart.Append(GetEndingNode(_elementName));
                    }
                }
            }
            return xmlPart;
        }

        public T Deserialize(string xmlText) {
            T item = null;
            // A new XmlSerializer is made per call; any error, such as a root name the type does
            // not expect, is caught and gives null.
            var serializer = new XmlSerializer(typeof(T));
            using (var stringReader = new StringReader(xmlText)) {
                try {
                    item = serializer.Deserialize(stringReader) as T;
                }
                catch(Exception) {
                }
            }
            return item;
        }

        public Maybe<string> Serialize(T item) {
            var sb = new StringBuilder();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // Omitting the declaration and mapping the empty prefix to the empty namespace keeps
            // the serializer's default xsi and xsd declarations out, so the fragment can be
            // written raw inside another document.
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            using (XmlWriter writer = XmlWriter.Create(sb, settings)) {
                try {
                    serializer.Serialize(writer, item, namespaces);
                }
                catch {
                    // None makes SerializeItem skip the file swap entirely.
                    return Maybe<string>.None();
                }
            }
            return Maybe<string>.Some(sb.ToString());
        }

        private void TransformXml(string @from, string to, string elementNameToSwap, string swapValue) {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.ConformanceLevel = ConformanceLevel.Auto;

            using (Stream input = new FileStream(from, FileMode.Open, FileAccess.Read))
            using (XmlReader reader = XmlReader.Create(input))
            {
                using (Stream output = System.IO.File.Create(to))
                using (var writer = XmlWriter.Create(output, settings))
                {
                    while (reader.Read())
                    {
                        // Compared by qualified Name, while ReadXml compares LocalName.
                        if (reader.Name == elementNameToSwap)
                        {
                            // ReadInnerXml consumes the element and leaves the reader on the node
                            // after its end tag. The raw fragment therefore replaces the whole
                            // element, and WriteNode then copies that following node before the
                            // next Read.
                            reader.ReadInnerXml();
                            writer.WriteRaw(swapValue);
                        }

                        WriteNode(reader, writer);
                    }
                } 
            }
        }

        public string GetNonExistingFile(string fullPath)
        {
            var path = new StringBuilder(fullPath);
            // If "a.xml" exists the result is "a.xml.xml", or "a.xml.xml.xml" if that exists too;
            // a missing fullPath is returned unchanged.
            while (File.Exists(path.ToString()))
            {
                path.Append(".xml");
            }

            return path.ToString();
        }

        private static void WriteNode(XmlReader reader, XmlWriter writer) {
            // Copies the reader's current node to the writer; node types without a case are left
            // out.
            switch (reader.NodeType) {
                case XmlNodeType.Element:
                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    writer.WriteAttributes(reader, true);
                    // Empty elements have no EndElement node, so they are closed right away.
                    if (reader.IsEmptyElement)
                        writer.WriteEndElement();
                    break;
                case XmlNodeType.Text:
                    writer.WriteString(reader.Value);
                    break;
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    writer.WriteWhitespace(reader.Value);
                    break;
                case XmlNodeType.CDATA:
                    writer.WriteCData(reader.Value);
                    break;
                case XmlNodeType.EntityReference:
                    writer.WriteEntityRef(reader.Name);
                    break;
                case XmlNodeType.XmlDeclaration:
                case XmlNodeType.ProcessingInstruction:
                    writer.WriteProcessingInstruction(reader.Name, reader.Value);
                    break;
                case XmlNodeType.DocumentType:
                    writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);
                    break;
                case XmlNodeType.Comment:
                    writer.WriteComment(reader.Value);
                    break;
                // WriteFullEndElement always writes a separate end tag, even for elements whose
                // content was empty.
                case XmlNodeType.EndElement:
                    writer.WriteFullEndElement();
                    break;
            }
        }
    }
}
