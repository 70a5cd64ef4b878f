/*
 * Texts of the framing engine by their ml code, looked up in this assembly's resources for the
 * current UI language; a code that is not found gives the default text, or the code itself.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FramingLocalizationUtils
    {
        private static readonly System.Reflection.Assembly FramingAssembly = typeof(FramingLocalizationUtils).Assembly;

        public static string GetString(string mlCode) => GetString(mlCode, null);

        public static string GetString(string mlCode, string defaultValue) =>
            Ac.Mui.Localization.GetString(FramingAssembly, mlCode, defaultValue);
    }
}
