/*
 * Text helpers for captions made from code names, for splitting a text into its non-empty parts,
 * and for keeping a text to its letters and digits (so names compare whatever their punctuation).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LanmeNo.Utilities.Extensions
{
    public static class StringExtensions
    {
        /// <summary>"StructuralUsage" gives "Structural Usage"; a null text gives null.</summary>
        public static string AddSapcesBeforeUpper(this string text) =>
            text == null ? null : Regex.Replace(text, "(?<=[a-z0-9])(?=[A-Z])", " ");

        public static List<string> SplitByCharToList(this string text, char separator) =>
            (text ?? string.Empty).Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries).ToList();

        public static string RemoveSpecialCharacters(this string text) =>
            text == null ? null : new string(text.Where(char.IsLetterOrDigit).ToArray());
    }
}
