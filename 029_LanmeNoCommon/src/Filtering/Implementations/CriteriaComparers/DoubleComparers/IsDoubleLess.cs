/*
 * Matches elements whose value text parses to a double strictly below the parsed criteria. A blank
 * criteria matches everything; a blank or unparsable value never does.
 */
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleLess<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteriaToEvaluate)
        {
            var value = valueProvider.Provide(e);
            // A blank criteria means no bound is set, so every element passes, even one with no
            // value.
            if (string.IsNullOrWhiteSpace(criteriaToEvaluate?.ToString()))
                return true;

            if (string.IsNullOrWhiteSpace(value?.ToString()))
                return false;

            var valueDoubled = 0.0;
            var criteriaToEvaluateDoubled = 0.0;
            // Current-culture parsing. For example, value "3" against criteria "5" gives true, "5"
            // against "5" gives false, and "x" gives false.
            if (double.TryParse(value?.ToString(), out valueDoubled))
            {
                if (double.TryParse(criteriaToEvaluate?.ToString(), out criteriaToEvaluateDoubled))
                {
                    if (valueDoubled < criteriaToEvaluateDoubled)
                        return true;
                }
            }
            return false;
        }
        public string Guid { get; set; } = "18FF6F51-10F5-4441-A6BB-EED93A8C0BB8";
        public string Name { get; set; } = Localization.GetString("globalCaptionIsLess","is less than");
    }
}
