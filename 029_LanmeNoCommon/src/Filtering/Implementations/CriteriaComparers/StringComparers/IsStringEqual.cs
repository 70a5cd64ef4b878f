/*
 * Matches an element when its provided value and the criteria, both turned into text, are equal,
 * ignoring case by ordinal rules.
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using Ac.Mui;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringEqual<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement,TParameter, object> valueProvider, object criteria)
        {
            // A null criteria becomes an empty string, so it matches elements whose value is null
            // or empty. A number criteria of 5 matches a value of "5".
            var criteriaUsed = criteria as string ?? criteria?.ToString() ?? "";
            var value = valueProvider.Provide(e);
            var valueConverted = value as string ?? value?.ToString() ?? "";
            return criteriaUsed.Equals(valueConverted,System.StringComparison.OrdinalIgnoreCase);   
        }

        public string Guid { get; set; } = "5857880D-44B1-4F4B-8421-EDEF4B720BE2";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchEquals","equals");
    }
}
