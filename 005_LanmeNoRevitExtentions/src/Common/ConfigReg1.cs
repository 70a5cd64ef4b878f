/*
 * Reads and writes string values under the current user's registry key
 * Software\Ac\RevitExtentions\LastValues. The key is created when missing. Any exception is
 * swallowed: reads fall back to the default, writes are lost.
 */
using Microsoft.Win32;
using System;

namespace LanmeNo.Revit.Extentions.Common
{
    public class ConfigReg1
    {
        static string softwareName = @"Software\Ac\RevitExtentions";

        
        public static string GetValue(string name, string defaultValue)
        {
            try
            {
                // Both methods build this same path, so values written by SetValue are read back
                // by GetValue.
                string registryPath = softwareName + "\\" + @"LastValues";
                var key = Registry.CurrentUser.OpenSubKey(registryPath);
                if(key == null)
                {
                    // Creating the key on a plain read means the first GetValue call leaves an
                    // empty key behind.
                    key = Registry.CurrentUser.CreateSubKey(registryPath);
                }
                using (key)
                {
                    // A value that is missing or is not a string, such as a DWORD, returns
                    // defaultValue.
                    return key.GetValue(name) as string ?? defaultValue;
                }
            }
            catch 
            {
                
            }
            return defaultValue;
        }
        public static void SetValue(string name, string value)
        {
            try
            {
                string registryPath = softwareName + "\\" + @"LastValues";
                // Opens the key writable. Without the true flag, SetValue would throw, and the
                // catch below would swallow it.
                var key = Registry.CurrentUser.OpenSubKey(registryPath, true);
                if(key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(registryPath);
                }
                using (key)
                {
                    // Always stored as a string value, which GetValue can read back.
                    key.SetValue(name, value, RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}
