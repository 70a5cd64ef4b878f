/*
 * The add-in's folder under the user's application data, where settings and logs are kept.
 */
using System;
using System.IO;

namespace LanmeNo.Utilities.AppDomainUtils
{
    public static class ApplicationData
    {
        public static string GetApplicationDataFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LanmeNo");
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string GetFileName(string fileName) => Path.Combine(GetApplicationDataFolder(), fileName);
    }
}
