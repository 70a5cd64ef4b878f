/*
 * A validation rule that refuses a missing, empty or blank text, with the message given.
 */
using System.Globalization;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Extensions.ValidationRules
{
    public class StringNotEmptyValidationRule : ValidationRule
    {
        public string EmptyStringMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) =>
            string.IsNullOrWhiteSpace(value as string) ? new ValidationResult(false, EmptyStringMessage) : ValidationResult.ValidResult;
    }
}
