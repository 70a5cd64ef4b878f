/*
 * Yes/no filter that matches elements whose provided value reads as "yes", meaning the text "1" or
 * "true" in any letter case. The criteria argument is ignored.
 */
using System;
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers
{
    public class BooleanYes<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public static String BooleanYesGuid = "9EFEAD10-E713-4A24-A382-243B25566344";

        public bool MeetsCriteria(TElement e ,IValueGeterAndSetter<TElement,TParameter, object> valueProvider, object criteria)
        {
            var value = valueProvider.Provide(e)?.ToString();
            if (value == "1")
                return true;
            // A null value gives null, which is not "true", so elements with no value do not
            // match. "True" and "TRUE" both match.
            return value?.ToLower() == "true";
        }
        public string Guid { get; set; } = BooleanYesGuid;
        public string Name { get; set; } = Localization.GetString("globalCaptionYes","Yes");
    }
}
