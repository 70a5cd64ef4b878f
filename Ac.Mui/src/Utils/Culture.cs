/*
 * The culture a command runs its number handling in: back to the one the session began with, or
 * that culture with English decimal numbers (a point as decimal separator, a comma between
 * thousands).
 */
using System.Globalization;
using System.Threading;

namespace Ac.Mui.Utils
{
    public static class Culture
    {
        private static readonly CultureInfo Original = Thread.CurrentThread.CurrentCulture;

        public static void ResetCurrentCultureToOriginal()
        {
            Thread.CurrentThread.CurrentCulture = Original;
        }

        public static void SetEnglishDecimalNumberFormat()
        {
            CultureInfo culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = ".";
            culture.NumberFormat.NumberGroupSeparator = ",";
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
