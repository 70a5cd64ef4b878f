/*
 * Matches elements whose provided value, parsed from its text as a double, is strictly greater
 * than the parsed criteria. A blank criteria matches everything; a blank or unparsable value never
 * matches.
 */
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleGreater<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement,TParameter,object> valueProvider, object criteriaToEvaluate)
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
            // Parsing uses the current culture. For example, value "12.5" against criteria "10"
            // gives true, "10" against "10" gives false, and "abc" against "10" gives false.
            if (double.TryParse(value?.ToString(), out valueDoubled))
            {
                if (double.TryParse(criteriaToEvaluate?.ToString(), out criteriaToEvaluateDoubled))
                {
                    if (valueDoubled > criteriaToEvaluateDoubled)
                        return true;
                }
            }
            return false;
        }

        public string Guid { get; set; } = "126A230F-9AB4-40D9-9DDE-4CE2D49833A3";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchIsGreaterThan","is greater than");
    }
}
