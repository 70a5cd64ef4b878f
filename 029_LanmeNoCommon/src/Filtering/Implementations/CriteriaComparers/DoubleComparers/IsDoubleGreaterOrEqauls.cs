/*
 * Matches elements whose value text parses to a double that DoubleUtilities.IsMoreOrEqual accepts
 * against the parsed criteria. A blank criteria matches everything; a blank or unparsable value
 * never does.
 */
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleGreaterOrEqauls<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter,object> valueProvider, object criteriaToEvaluate)
        {
            var value = valueProvider.Provide(e);
            // A blank criteria means no bound is set, so every element passes, including elements
            // without a value.
            if (string.IsNullOrWhiteSpace(criteriaToEvaluate?.ToString()))
                return true;

            if (string.IsNullOrWhiteSpace(value?.ToString()))
                return false;

            var valueDoubled = 0.0;
            var criteriaToEvaluateDoubled = 0.0;
            // Both texts are parsed with the current culture. If either parse fails, the method
            // falls through to false.
            if (double.TryParse(value?.ToString(), out valueDoubled))
            {
                if (double.TryParse(criteriaToEvaluate?.ToString(), out criteriaToEvaluateDoubled))
                {
                    // Only the final comparison differs from IsDoubleGreater; it is delegated to
                    // DoubleUtilities.IsMoreOrEqual.
                    if (DoubleUtilities.IsMoreOrEqual(valueDoubled, criteriaToEvaluateDoubled))
                        return true;
                }
            }
            return false;
        }

        public string Guid { get; set; } = "41886247-8392-4AE3-A467-1230A9F8ABBF";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchIsGreaterThanOrEqualsTo","is greater than or equals to");
    }
}
