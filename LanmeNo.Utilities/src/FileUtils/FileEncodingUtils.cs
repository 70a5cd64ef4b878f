/*
 * The encoding a text file is written in, told by its byte order mark: UTF-8, UTF-16 (either byte
 * order) or UTF-32. A file without a mark, or one that is not there yet, counts as UTF-8.
 */
using System.IO;
using System.Text;

namespace LanmeNo.Utilities.FileUtils
{
    public static class FileEncodingUtils
    {
        public static Encoding GetEncoding(this string filePath)
        {
            if (!File.Exists(filePath))
                return Encoding.UTF8;

            byte[] bom = new byte[4];
            using (FileStream stream = File.OpenRead(filePath))
                stream.Read(bom, 0, 4);

            if (bom[0] == 0xEF && bom[1] == 0xBB && bom[2] == 0xBF) return Encoding.UTF8;
            if (bom[0] == 0xFF && bom[1] == 0xFE && bom[2] == 0 && bom[3] == 0) return Encoding.UTF32;
            if (bom[0] == 0xFF && bom[1] == 0xFE) return Encoding.Unicode;
            if (bom[0] == 0xFE && bom[1] == 0xFF) return Encoding.BigEndianUnicode;
            return Encoding.UTF8;
        }
    }
}
