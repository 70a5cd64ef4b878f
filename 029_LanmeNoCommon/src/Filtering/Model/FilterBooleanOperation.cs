/*
 * Boolean join between filters, with each value tagged by a localization key and default text.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Common.Filtering.Model {
    public enum FilterBooleanOperation {
        [LocalizationKey("labelAnd", "And.")]
        And,
        [LocalizationKey("labelOr", "Or.")]
        Or
    }
}
