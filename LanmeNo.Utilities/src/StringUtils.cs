/*
 * String helpers shared by the parts.
 */
using System;
using System.Linq;

namespace LanmeNo.Utilities
{
    public static class StringUtils
    {
        /// <summary>
        /// The day as "yyyy-MM-dd", used to name one log file a day.
        /// </summary>
        public static string GetTimeStamp() => DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>True for null, empty, or only white space.</summary>
        public static bool IsNullOrEmptyOrWhiteSpace(this string text) => string.IsNullOrWhiteSpace(text);
        /// <summary>The minute as "yyyy-MM-dd_HH-mm", used to name one export folder a minute.</summary>
        public static string GetTimeStampWithMinutes() => DateTime.Now.ToString("yyyy-MM-dd_HH-mm");

        /// <summary>The text with its {0}, {1}, ... placeholders filled from args.</summary>
        public static string FormatText(string text, params object[] args) => string.Format(text, args);

        /// <summary>
        /// True for an object id as the cloud service hands out for buckets: 24 hexadecimal digits.
        /// </summary>
        public static bool IsValidObjectId(string id) =>
            id != null && id.Length == 24 && System.Linq.Enumerable.All(id, Uri.IsHexDigit);

        /// <summary>
        /// Whether the text ends with a whole number, given in number: "Rule 12" gives 12, "Rule"
        /// gives false.
        /// </summary>
        public static bool EndsWithInt(this string text, out int number)
        {
            number = 0;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            var digits = new string(text.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
            return digits.Length > 0 && int.TryParse(digits, out number);
        }

        /// <summary>Whether the text begins with the given start (ordinal; false for nulls).</summary>
        public static bool CompareByLeft(string text, string start) =>
            text != null && start != null && text.StartsWith(start, StringComparison.Ordinal);

        /// <summary>Whether the text is all lower-case letters (false for an empty text).</summary>
        public static bool IsLower(string text) => !string.IsNullOrEmpty(text) && text.All(c => char.IsLetter(c) && char.IsLower(c));

        /// <summary>Whether the text is all upper-case letters (false for an empty text).</summary>
        public static bool IsUpper(string text) => !string.IsNullOrEmpty(text) && text.All(c => char.IsLetter(c) && char.IsUpper(c));

        /// <summary>The number of an upper-case letter suffix as spreadsheet columns count: A is 1, Z is 26, AA is 27.</summary>
        public static int LetterToNumber(string letters) => letters.Aggregate(0, (n, c) => n * 26 + (c - 'A' + 1));

        /// <summary>The number of a lower-case letter suffix: a is 1, z is 26, aa is 27.</summary>
        public static int LetterToNumberLower(string letters) => letters.Aggregate(0, (n, c) => n * 26 + (c - 'a' + 1));

        /// <summary>
        /// The symbol after the given one: a number counts up (1, 2, ...), letters count on as
        /// spreadsheet columns do in their own case (a, b, ... z, aa; A ... Z, AA); anything else gets
        /// "1" appended.
        /// </summary>
        public static string getNextSymbolFromSymbol(string symbol)
        {
            if (int.TryParse(symbol, out int number))
                return (number + 1).ToString();
            bool lower = IsLower(symbol);
            if (!lower && !IsUpper(symbol))
                return (symbol ?? string.Empty) + "1";
            int next = (lower ? LetterToNumberLower(symbol) : LetterToNumber(symbol)) + 1;
            string letters = string.Empty;
            for (; next > 0; next = (next - 1) / 26)
                letters = (char)((lower ? 'a' : 'A') + (next - 1) % 26) + letters;
            return letters;
        }

        /// <summary>The part of the name after the last separator; empty when the name holds no separator.</summary>
        public static string getSymbolsAfterSeparator(string name, string separator)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(separator))
                return string.Empty;
            int index = name.LastIndexOf(separator, StringComparison.Ordinal);
            return index < 0 ? string.Empty : name.Substring(index + separator.Length);
        }

        /// <summary>The name with each character a file name can't hold replaced by '_', so "A/B.xml" gives "A_B.xml".</summary>
        public static string PrepareFileName(string fileName) =>
            new string(fileName.Select(c => System.IO.Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());

        /// <summary>A new list holding the same strings (null for null).</summary>
        public static System.Collections.Generic.List<string> Clone(System.Collections.Generic.List<string> list) =>
            list == null ? null : new System.Collections.Generic.List<string>(list);

        /// <summary>The parts joined by " : " in double quotes: ("Family", "Type") gives "Family : Type" with its quotes.</summary>
        public static string PutIntoQuotes(params string[] parts) => "\"" + string.Join(" : ", parts) + "\"";
    }
}
