/*
 * Matches elements whose value text parses to a double that DoubleUtilities.IsLessOrEqual accepts
 * against the parsed criteria. A blank criteria matches everything; a blank or unparsable value
 * never does.
 */
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleLessOrEquals<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement,TParameter,object> valueProvider, object criteriaToEvaluate)
        {
            var value = valueProvider.Provide(e);
            // A blank criteria means no bound is set, so every element passes, including those
            // without a value.
            if (string.IsNullOrWhiteSpace(criteriaToEvaluate?.ToString()))
                return true;

            if (string.IsNullOrWhiteSpace(value?.ToString()))
                return false;

            var valueDoubled = 0.0;
            var criteriaToEvaluateDoubled = 0.0;
            if (double.TryParse(value?.ToString(), out valueDoubled))
            {
                if (double.TryParse(criteriaToEvaluate?.ToString(), out criteriaToEvaluateDoubled))
                {
                    // The checks before this line are the same as in IsDoubleLess; only the final
                    // comparison, delegated to DoubleUtilities.IsLessOrEqual, differs.
                    if (DoubleUtilities.IsLessOrEqual(valueDoubled, criteriaToEvaluateDoubled))
                        return true;
                }
            }
            return false;
        }

        public string Guid { get; set; } = "7ABBC0EE-1E27-404E-A9D9-203ADE7380C7";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchIsLessThanOrEqualsTo","is less than or equals to");
    }
}
