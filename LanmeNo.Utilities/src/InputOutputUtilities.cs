/*
 * File-system checks shared by the parts.
 */
using System.IO;

namespace LanmeNo.Utilities
{
    public static class InputOutputUtilities
    {
        /// <summary>False for a blank path as well as for a missing file.</summary>
        public static bool FileExists(string path) => !string.IsNullOrWhiteSpace(path) && File.Exists(path);
    }
}
