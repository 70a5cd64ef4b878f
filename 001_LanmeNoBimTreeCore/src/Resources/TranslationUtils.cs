/*
 * Forwards each string lookup, by key with a fallback default value, straight to
 * Localization.GetString.
 */
using System.Runtime.CompilerServices;
using Ac.Mui;

// ReSharper disable ExplicitCallerInfoArgument

namespace LanmeNo.BimTreeCore.Resources
{
    public static class TranslationUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue = "") => Localization.GetString(key, defaultValue);
    }
}
