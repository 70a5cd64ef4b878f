/*
 * Deserializes a KeyDataFile from an XML file with XmlSerializer.
 */
using System.IO;
using System.Xml.Serialization;

namespace LanmeNo.Revit.Extentions.KeyNotes
{
    /// <summary>
    /// Helper class which load xml data from file
    /// </summary>
    public class ConfigXMLLoader
    {
        /// <summary>
        /// Loads the XML which was previosly serialized
        /// </summary>
        public KeyDataFile LoadXML(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(KeyDataFile));
            // FileShare.None makes other attempts to open the file fail while it is read. A
            // missing file or malformed XML throws to the caller.
            Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
            KeyDataFile data;
            try
            {
                data = (KeyDataFile)serializer.Deserialize(stream);
            }
            finally
            {
                stream.Close();
            }

            return data;
        }
    }
}
