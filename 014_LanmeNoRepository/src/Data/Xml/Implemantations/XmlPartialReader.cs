/*
 * Reads and replaces one named element inside a larger XML file at a fixed path, treating that
 * element as a serialized T. Reading scans to the first element with the given local name, wraps
 * its inner XML in a new document whose root has that name, and deserializes the text. Writing
 * serializes the item to a fragment, moves the original to a free temporary name, and streams it
 * back to the original path while swapping the element for the fragment. The temporary file is
 * then deleted; on failure the original is moved back and false is returned.
 */
using LanmeNo.Repository.Data.Xml.Interfaces;
using LanmeNo.Utilities;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace LanmeNo.Repository.Data.Xml.Implemantations {
    public class XmlPartialReader<T> : IXmlReader<T> where T : class {
        private string _repositoryPath;
        private string _elementName;

        public XmlPartialReader(string repositoryPath, string elementName) {
            _repositoryPath = repositoryPath;
            _elementName = elementName;
        }

        /// <summary>
        /// Returns null when the file is missing or reading throws. Deserialize runs outside the
        /// try, so anything it throws reaches the caller.
        /// </summary>
        public T DeserializeItem() {
            StringBuilder xmlPart = new StringBuilder();
            try
            {
                if (InputOutputUtilities.FileExists(_repositoryPath))
                {
                    xmlPart = ReadXml(_repositoryPath, _elementName);
                }
                else
                {
                    return null;
                }
            }
            catch(Exception)
            {
                return null;
            }

            return Deserialize(xmlPart?.ToString());
        }

        public bool SerializeItem(T item)
        {
            try
            {
                // The temporary name is chosen before anything moves. If the main file does not
                // exist, that name is the main path itself, File.Move then throws, and the outer
                // catch returns false.
                string tempFullPath = GetNonExistingFile(_repositoryPath);
                var maybeSerialized = Serialize(item);

                // An empty or failed serialization leaves the file untouched and returns false.
                if (!string.IsNullOrWhiteSpace(maybeSerialized))
                {
                    File.Move(_repositoryPath, tempFullPath);
                    try
                    {
                        TransformXml(tempFullPath, _repositoryPath, _elementName, maybeSerialized);
                        File.Delete(tempFullPath);
                    }
                    catch
                    {
                        // Removes a partly written output before moving the saved original back
                        // into place.
                        if (File.Exists(_repositoryPath))
                            File.Delete(_repositoryPath);

                        File.Move(tempFullPath, _repositoryPath);
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        private string GetStarting()
        {
            return "<?xml version=\"1.0\" ?>";
        }

        private string GetStartingNode(string elementName)
        {
            return "<" + elementName + ">";
        }

        private string GetEndingNode(string elementName)
        {
            return "</" + elementName + ">";
        }

        /// <summary>
        /// If no element with that local name exists, the builder holds only the declaration and
        /// the opening tag. For elementName "Settings" and content &lt;A&gt;1&lt;/A&gt;, the result
        /// is &lt;?xml version="1.0" ?&gt;&lt;Settings&gt;&lt;A&gt;1&lt;/A&gt;&lt;/Settings&gt;.
        /// </summary>
        public StringBuilder ReadXml(string fullPath, string elementName) {
            var xmlPart = new StringBuilder();
            xmlPart.Append(GetStarting());
            xmlPart.Append(GetStartingNode(elementName));
            using (Stream stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read)) {
                using (XmlReader reader = XmlReader.Create(stream)) {
                    // Matching uses LocalName, so a prefixed element is found by its local part;
                    // the first match in document order is used.
                    while (reader.LocalName != elementName && !reader.EOF) {
                        reader.Read();
                    }

                    if (reader.LocalName == elementName) {
                        xmlPart.Append(reader.ReadInnerXml());
                        xmlPart.Append(GetEndingNode(elementName));
                    }

                }
            }
            return xmlPart;
        }

        public T Deserialize(string xmlText) {
            return SerializationUtils.Serializer.DeserializeXml(xmlText, typeof(T), true) as T;
        }

        public string Serialize(T item) {
            var sb = new StringBuilder();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // Omitting the declaration and mapping the empty prefix to the empty namespace keeps
            // the serializer from adding its default xsi and xsd declarations, so the fragment can
            // be written raw into another document.
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            using (XmlWriter writer = XmlWriter.Create(sb, settings)) {
                try {
                    serializer.Serialize(writer, item, namespaces);
                }
                catch {
                    // A serialization error yields null, which SerializeItem treats as nothing to
                    // write.
                    return null;
                }
            }
            return sb.ToString();
        }

        private void TransformXml(string @from, string to, string elementNameToSwap, string swapValue) {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.ConformanceLevel = ConformanceLevel.Auto;

            using (Stream input = new FileStream(from, FileMode.Open, FileAccess.Read))
            using (XmlReader reader = XmlReader.Create(input)) {
                using (Stream output = System.IO.File.Create(to))
                using (var writer = XmlWriter.Create(output, settings)) {
                    while (reader.Read()) {
                        // Matching here uses Name, the qualified name, unlike the LocalName match
                        // in ReadXml.
                        if (reader.Name == elementNameToSwap) {
                            // ReadInnerXml consumes the whole element and leaves the reader on the
                            // node after its end tag. The start tag is therefore never copied and
                            // the raw fragment takes the element's place; WriteNode below then
                            // copies that following node.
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
            // Appends ".xml" until the name is free: if "a.xml" exists, "a.xml.xml" is tried, then
            // "a.xml.xml.xml", and so on.
            while(File.Exists(path.ToString()))
            {
                path.Append(".xml");
            }

            return path.ToString();
        }

        private static void WriteNode(XmlReader reader, XmlWriter writer) {
            // Node types without a case below are dropped from the copy.
            switch (reader.NodeType) {
                case XmlNodeType.Element:
                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    writer.WriteAttributes(reader, true);
                    // Empty elements produce no EndElement node, so they are closed here.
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
                case XmlNodeType.EndElement:
                    writer.WriteFullEndElement();
                    break;
            }
        }
    }
}
