/*
 * Accepts a number, or text that reads as a number in the current culture.
 */
using LanmeNo.BimCore.Services.Parameters.ValueConverter;
using LanmeNo.Common.ValueChecking;

namespace LanmeNo.BimCore.Services.Parameters.ValueChecking
{
    public class DoubleValueChecker : IValueCheckForObject
    {
        public string CheckMessage { get; set; } = Ac.Mui.Localization.GetString("globalMessageEnterNumber", "Enter a number.");

        public bool CheckValue(object val) => ToApiValueConverter.TryGetNumber(val, out _);
    }
}
