/*
 * The culture the program formats numbers in. The culture found when this class is first used is
 * the original one, which a command restores before it sets the number format it writes files in.
 */
using System.Globalization;

namespace Ac.Mui.Utils
{
    public static class Culture
    {
        private static readonly CultureInfo _original = CultureInfo.CurrentCulture;

        public static void ResetCurrentCultureToOriginal()
        {
            CultureInfo.CurrentCulture = _original;
        }

        /// <summary>Keeps the current culture but formats numbers the English way: 1,234.5.</summary>
        public static void SetEnglishDecimalNumberFormat()
        {
            var culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = ".";
            culture.NumberFormat.NumberGroupSeparator = ",";
            CultureInfo.CurrentCulture = culture;
        }
    }
}
