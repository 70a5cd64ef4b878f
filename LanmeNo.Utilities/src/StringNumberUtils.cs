/*
 * Reading a number out of a name (a level called "Level 2" ranks as 2).
 */
using System.Linq;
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

        /// <summary>
        /// True when the digits that follow the separator at the index are all zeros (or there are none):
        /// "1200,00 mm" at 4 is true, "1200,5" at 4 is false.
        /// </summary>
        public static bool HasOnlyZeroDigitsAfter(this string text, int separatorIndex)
        {
            return text.Substring(separatorIndex + 1).TakeWhile(char.IsDigit).All(c => c == '0');
        }
    }
}
