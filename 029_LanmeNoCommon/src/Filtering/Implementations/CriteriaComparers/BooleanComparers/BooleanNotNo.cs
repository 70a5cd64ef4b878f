/*
 * Exact inverse of BooleanNo. It matches every element whose value text is neither "0" nor "false"
 * in any case; the criteria argument is ignored.
 */
using System;
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers
{
    public class BooleanNotNo<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        /// <summary>
        /// Static field, readable without an instance; the Guid property starts with this value.
        /// </summary>
        public static String BooleanNotNoGuid = "0C3835D6-549F-4D13-A8E4-8D0D096A1C1A";

        public bool MeetsCriteria(TElement e ,IValueGeterAndSetter<TElement,TParameter, object> valueProvider, object criteria)
        {
            var value = valueProvider.Provide(e)?.ToString();
            if (value == "0")
                return false;
            // A null value compares as not "false", so elements without a value match, as do "1",
            // "yes" and "".
            return value?.ToLower() != "false";
        }
        public string Guid { get; set; } = BooleanNotNoGuid;
        public string Name { get; set; } = Localization.GetString("globalCaptionNotNo","is not equal No");
    }
}
