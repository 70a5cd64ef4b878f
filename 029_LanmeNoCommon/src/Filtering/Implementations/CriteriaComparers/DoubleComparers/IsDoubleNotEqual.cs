/*
 * Matches elements whose value text and criteria text both parse as doubles that
 * DoubleUtilities.IsDoublesEqual does not call equal. A blank criteria matches everything.
 */
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleNotEqual<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement,TParameter, object> valueProvider, object criteriaToEvaluate)
        {
            object valueToEvaluate = valueProvider.Provide(e);

            // A blank criteria means nothing to compare against, so every element passes.
            if (string.IsNullOrWhiteSpace(criteriaToEvaluate?.ToString()))
                return true;

            // An element with a blank value is not treated as "not equal"; it is excluded.
            if(string.IsNullOrWhiteSpace(valueToEvaluate?.ToString()))
                return false;

            double valueToEvaluateDoubled = 0;
            double criteriaToEvaluateDoubled=0;
            if (double.TryParse(valueToEvaluate?.ToString(),out valueToEvaluateDoubled))
            {
                if(double.TryParse(criteriaToEvaluate?.ToString(),out criteriaToEvaluateDoubled))
                {
                    // If either text fails to parse with the current culture, the result is false.
                    // For example, "4" against "abc" is false, and "4" against "5" is true.
                    if (!DoubleUtilities.IsDoublesEqual(valueToEvaluateDoubled, criteriaToEvaluateDoubled))
                        return true;
                }
            }
            return false;
        }

        public string Guid { get; set; } = "{4393E78B-5F20-4334-9CDA-5B57A1ECCB11}";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchDoesNotEqual","is not equal");
    }
}
