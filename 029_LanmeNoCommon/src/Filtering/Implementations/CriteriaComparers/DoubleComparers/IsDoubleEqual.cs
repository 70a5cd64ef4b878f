/*
 * Matches elements whose provided value and criteria both pass GuardObjectToDouble and are judged
 * equal by DoubleUtilities.IsDoublesEqual. If either one is not IConvertible or does not convert
 * to a double, the result is false.
 */
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities;
using System;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleEqual<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteriaToEvaluate)
        {
            var value = valueProvider.Provide(e);
            double valueConverted = 0;
            double criteriaConverted=0;
            // The criteria is converted only after the value has passed. A null value or a null
            // criteria fails the guard, and the method returns false.
            if (GuardObjectToDouble(value, ref valueConverted) && GuardObjectToDouble(criteriaToEvaluate, ref criteriaConverted))
            {               
                if (DoubleUtilities.IsDoublesEqual(valueConverted, criteriaConverted))
                {
                    return true;
                }
            }
            return false;
        }

        public string Guid { get; set; } = "AA2F96BA-DD70-4A00-84F3-0C4CD0E9EE82";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchEquals","equals");

        internal static bool GuardObjectToDouble(object objectToConvert, ref double objectConverted)
        {
            var converted = false;
            var convertible = objectToConvert as IConvertible;
            if (convertible != null)
            {
                try
                {
                    objectConverted = convertible.ToDouble(null);
                    converted = true;
                }
                catch (FormatException)
                {
                }
                catch (InvalidCastException)
                {
                }
            }
            return converted;
        }
    }
}
