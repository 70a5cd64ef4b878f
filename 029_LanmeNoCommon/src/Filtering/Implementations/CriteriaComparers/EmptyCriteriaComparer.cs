/*
 * The "no comparison" choice: every element meets it, whatever its value and the criteria.
 */
using Ac.Mui;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers
{
    public class EmptyCriteriaComparer<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public string Guid { get; set; } = "5C3B2E57-7C63-4B59-9A0E-1D0F8E7A4C21";
        public string Name { get; set; } = Localization.GetString("labelNone", "None");

        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> item, object criteria) => true;
    }
}
