/*
 * Matches elements whose provided value, lower-cased as text, differs from the lower-cased
 * criteria text.
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using Ac.Mui;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringNotEqual<TElement,TParameter> : ICriteriaComparer<TElement,TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement,TParameter, object> valueProvider, object criteria)
        {            
            // Null on either side becomes "", so a null criteria against a null value gives false,
            // and "Abc" against "abc" also gives false. Lower-casing here uses the current
            // culture, unlike the ordinal compare in IsStringEqual.
            var criteriaUsed = (criteria?.ToString() ?? "").ToLower();
            return (valueProvider.Provide(e)?.ToString() ?? "").ToLower() != criteriaUsed;            
        }

        public string Guid { get; set; } = "314AA3C6-BFBB-443F-9010-BD8F77BDC2FE";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchDoesNotEqual","is not equal");
    }
}
