/*
 * Exact inverse of BooleanYes. It matches every element whose value text is neither "1" nor "true"
 * in any case; the criteria argument is ignored.
 */
using System;
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers
{
    public class BooleanNotYes<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public static String BooleanNotYesGuid = "A2F5578F-B861-4BA8-A162-A8EF6A41D989";

        public bool MeetsCriteria(TElement e ,IValueGeterAndSetter<TElement,TParameter, object> valueProvider, object criteria)
        {
            var value = valueProvider.Provide(e)?.ToString();
            if (value == "1")
                return false;
            // A null value compares as not "true", so elements without a value match, as do "0",
            // "false" and "".
            return value?.ToLower() != "true";
        }
        public string Guid { get; set; } = BooleanNotYesGuid;
        public string Name { get; set; } = Localization.GetString("globalCaptionNotYes","is not equal Yes");
    }
}
