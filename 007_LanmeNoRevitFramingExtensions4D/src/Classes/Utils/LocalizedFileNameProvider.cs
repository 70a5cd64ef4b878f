/*
 * Returns a French resource entry for a file name when the UI language is French and that entry
 * exists, otherwise the name unchanged.
 */
using System;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class LocalizedFileNameProvider
    {
        public static string GetLocalizedFileName(string fileName)
        {
            var currentLang = Localization.Language.ToLower();
            if (currentLang=="fr")
            {
                var s = ResourcesPngPathFr.ResourceManager.GetObject(fileName)?.ToString();
                if (s != null) return s;
            }
            return fileName;
        }
    }
}
