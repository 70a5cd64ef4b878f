/*
 * Packs an object, written as XML, together with further files into one zip archive in memory,
 * as the cloud repository uploads it.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Utilities.CompressionUtils
{
    public static class CompressionUtils
    {
        /// <summary>
        /// The zip bytes: the item as "name.extension" first, then each existing file under its
        /// own file name (a name already taken is skipped).
        /// </summary>
        public static byte[] GetZippedObject(object item, string extension, string name, List<string> files)
        {
            using MemoryStream stream = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                var names = new HashSet<string>();
                string itemName = name + "." + extension;
                names.Add(itemName);
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(itemName).Open(), Encoding.UTF8))
                    writer.Write(Serializer.SerializeXml(item));

                foreach (string file in files ?? new List<string>())
                {
                    if (File.Exists(file) && names.Add(Path.GetFileName(file)))
                        zip.CreateEntryFromFile(file, Path.GetFileName(file));
                }
            }
            return stream.ToArray();
        }
    }
}
