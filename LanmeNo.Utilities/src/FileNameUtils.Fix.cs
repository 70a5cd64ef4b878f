/*
 * Makes a name fit to be a file name: each character IsFileNameValid refuses becomes '_'.
 */
using System.IO;
using System.Linq;

namespace LanmeNo.Utilities
{
    public static partial class FileNameUtils
    {
        /// <summary>The name with every character a file name may not hold replaced by '_', so "A/B:C.xml" gives "A_B_C.xml".</summary>
        public static string FixFileNameValid(this string fileName) =>
            fileName == null ? null : new string(fileName.Select(c =>
                Path.GetInvalidFileNameChars().Contains(c) || "\\/:*?\"<>|".IndexOf(c) >= 0 ? '_' : c).ToArray());
    }
}
