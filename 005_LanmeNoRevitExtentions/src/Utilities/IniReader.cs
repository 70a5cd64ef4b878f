/*
 * Reads values from an ini file ("[Section]" lines followed by "Key=Value" lines), the way Windows
 * profile files are read: section and key names match without regard to case, and the first match
 * wins. Lines starting with ';' are comments.
 */
using System;
using System.IO;

namespace LanmeNo.Revit.Extentions.Utilities
{
    public class IniReader
    {
        private readonly string _fileName;

        public IniReader(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>The value of the key in the section, trimmed; defaultValue when the file, section or key is missing.</summary>
        public string ReadString(string section, string key, string defaultValue)
        {
            if (!File.Exists(_fileName))
                return defaultValue;

            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(_fileName))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int separator = line.IndexOf('=');
                if (inSection && separator > 0 && string.Equals(line.Substring(0, separator).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(separator + 1).Trim();
            }
            return defaultValue;
        }
    }
}
