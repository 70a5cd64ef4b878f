/*
 * Yes/no filter that matches elements whose provided value reads as "no", meaning the text "0" or
 * "false" in any letter case. The criteria argument is ignored.
 */
using System;
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers
{
    public class BooleanNo<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        /// <summary>
        /// Static field, readable without an instance; the Guid property is initialised from it.
        /// </summary>
        public static String BooleanNoGuid = "BF1D181F-C4A1-48B3-9791-F2FF94A25EF5";

        public bool MeetsCriteria(TElement e ,IValueGeterAndSetter<TElement,TParameter, object> valueProvider, object criteria)
        {
            var value = valueProvider.Provide(e)?.ToString();
            if (value == "0")
                return true;
            // A null value gives null here, which is not "false", so elements with no value do not
            // match. "False" and "FALSE" both match.
            return value?.ToLower() == "false";
        }
        public string Guid { get; set; } = BooleanNoGuid;
        public string Name { get; set; } = Localization.GetString("globalCaptionNo","No");
    }
}
