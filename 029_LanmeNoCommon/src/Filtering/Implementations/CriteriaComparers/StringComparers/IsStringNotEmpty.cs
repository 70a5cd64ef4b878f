/*
 * Matches elements whose provided value, as text, holds at least one non-whitespace character; the
 * criteria argument is never read.
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using Ac.Mui;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringNotEmpty<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement,TParameter, object> valueProvider, object criteria)
        {
            // A null value, "" and "   " all fail. "0" and "false" pass, because only the text is
            // checked.
            return !string.IsNullOrWhiteSpace(valueProvider.Provide(e)?.ToString());
        }

        public string Guid { get; set; } = "FC44DE42-A038-42F8-9CF3-49880894ECE0";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchNotEmpty","not empty");
    }
}
