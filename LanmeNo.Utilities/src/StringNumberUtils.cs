/*
 * Reading a number out of a name (a level called "Level 2" ranks as 2).
 */
using System.Text.RegularExpressions;

namespace LanmeNo.Utilities
{
    public static class StringNumberUtils
    {
        /// <summary>
        /// The first run of digits in the text as an integer; false (and 0) when the text holds none or the number
        /// does not fit an int.
        /// </summary>
        public static bool ExtractIntegerFromString(this string text, out int number)
        {
            number = 0;
            var match = Regex.Match(text ?? string.Empty, @"\d+");
            return match.Success && int.TryParse(match.Value, out number);
        }
    }
}
