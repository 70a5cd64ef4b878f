/*
 * Looks up localized text through Ac.Mui.Localization. When
 * SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() is true, the key with "Mep"
 * appended is tried first. Its fallback is the plain key's text, which in turn falls back to
 * defaultValue when that is not blank.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Resources
{
    public static class SmartDetailsLocalizationUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue = "")
        {
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                // Nested fallback chain: key + "Mep", then key, then defaultValue. A blank default
                // uses the overload that takes no default.
                return string.IsNullOrWhiteSpace(defaultValue) ? Ac.Mui.Localization.GetString(key + "Mep", Ac.Mui.Localization.GetString(key)) : Ac.Mui.Localization.GetString(key + "Mep", Ac.Mui.Localization.GetString(key, defaultValue));
            }
            return string.IsNullOrWhiteSpace(defaultValue) ? Ac.Mui.Localization.GetString(key) : Ac.Mui.Localization.GetString(key, defaultValue);
        }
    }
}
