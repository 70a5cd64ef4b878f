using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Texts of the add-in's messages and captions, looked up by their ml code.
    /// </summary>
    public static class TranslationUtilities
    {
        public static string GetMessageText(string mlCode) => Localization.GetString(mlCode);

        /// <summary>The text of mlCode, or <paramref name="defaultText"/> when the code is not found.</summary>
        public static string GetText(string mlCode, string defaultText) => Localization.GetString(mlCode, defaultText);
    }
}
