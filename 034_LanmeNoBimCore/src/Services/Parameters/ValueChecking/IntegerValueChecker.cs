/*
 * Accepts an integer, or text that reads as one.
 */
using System.Globalization;
using LanmeNo.Common.ValueChecking;

namespace LanmeNo.BimCore.Services.Parameters.ValueChecking
{
    public class IntegerValueChecker : IValueCheckForObject
    {
        public string CheckMessage { get; set; } = Ac.Mui.Localization.GetString("globalMessageEnterInteger", "Enter a whole number.");

        /// <summary>
        /// A boxed long passes even beyond int range; other values must parse as int text in the
        /// current culture, so "12" passes while "1.5", "3000000000" and null fail.
        /// </summary>
        public bool CheckValue(object val) => val is int || val is long
            || int.TryParse(val?.ToString(), NumberStyles.Integer, CultureInfo.CurrentCulture, out _);
    }
}
