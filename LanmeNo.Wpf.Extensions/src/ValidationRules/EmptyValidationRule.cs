/*
 * A validation rule that accepts every value, for inputs that take anything.
 */
using System.Globalization;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Extensions.ValidationRules
{
    public class EmptyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo) => ValidationResult.ValidResult;
    }
}
