/*
 * Stores per-user settings and last-used values as registry values under a Config or LastValues
 * key named after the software. Loading falls back to the supplied defaults for values that are
 * missing, and turns values that were saved as DWORD back into bools where the default is a bool.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace LanmeNo.Revit.Extentions.Utilities;

public class RegistryConfig
{
    public static Dictionary<string, object> LoadConfig(string softwareName, Dictionary<string, object> defaultConfig)
    {
        // The key is created first, so GetValue reads an existing key and returns the default for
        // any missing value instead of null.
        using var configKey = Registry.CurrentUser.OpenSubKey($@"Software\PELRELIA\{softwareName}\Config");
        if (configKey == null)
        {
            Registry.CurrentUser.CreateSubKey($@"Software\PELRELIA\{softwareName}\Config")?.Dispose();
        }

        var loadedConfig = new Dictionary<string, object>();
        foreach (var defaultOption in defaultConfig)
        {
            loadedConfig[defaultOption.Key] = Registry.GetValue($"HKEY_CURRENT_USER\\Software\\PELRELIA\\{softwareName}\\Config", defaultOption.Key, defaultOption.Value);
            if (defaultOption.Value is bool)
            {
                // SaveConfig writes a bool as a DWORD, so it comes back as 1 or 0; a default of
                // false with a stored value of 1 loads as true.
                loadedConfig[defaultOption.Key] = Convert.ToBoolean(loadedConfig[defaultOption.Key]);
            }
        }
        return loadedConfig;
    }

    public static void SaveConfig(string softwareName, Dictionary<string, object> config)
    {
        foreach (var option in config)
        {
            // Bools and ints are both written as DWORD, so true becomes 1; everything else is
            // written as a string.
            if (option.Value is bool | option.Value is int)
            {
                Registry.SetValue($"HKEY_CURRENT_USER\\Software\\PELRELIA\\{softwareName}\\Config", option.Key, option.Value, RegistryValueKind.DWord);
            }
            else
            {
                Registry.SetValue($"HKEY_CURRENT_USER\\Software\\PELRELIA\\{softwareName}\\Config", option.Key, option.Value, RegistryValueKind.String);
            }
        }
    }

    public static string LoadLastValue(string softwareName, string name, string defaultValue)
    {
        using var lastValuesKey = Registry.CurrentUser.OpenSubKey($@"Software\PELRELIA\{softwareName}\LastValues");
        if (lastValuesKey == null)
        {
            Registry.CurrentUser.CreateSubKey($@"Software\PELRELIA\{softwareName}\LastValues")?.Dispose();
        }

        // The result is a string even when the value was stored as another registry kind;
        // defaultValue is returned when the name is absent.
        return Registry.GetValue($"HKEY_CURRENT_USER\\Software\\PELRELIA\\{softwareName}\\LastValues", name, defaultValue)
            .ToString();
    }

    public static void SaveLastValue(string softwareName, string name, string value)
    {
        // Without a value kind, a string is written as a registry string value, and any missing
        // keys are created.
        Registry.SetValue($"HKEY_CURRENT_USER\\Software\\PELRELIA\\{softwareName}\\LastValues", name, value);
    }
}
