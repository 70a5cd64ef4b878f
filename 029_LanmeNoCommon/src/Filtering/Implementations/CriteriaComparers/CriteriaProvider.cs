/*
 * The comparisons offered for each kind of value, in the order they are listed to the user.
 */
using System.Collections.Generic;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// Each method builds a new list of new comparer instances on every call, so a caller may add
    /// to, remove from or reorder the list it gets without changing what later calls return.
    /// </summary>
    public static class CriteriaProvider<TElement, TParameter>
    {
        /// <summary>
        /// The order matters: when one of these lists becomes a filter's Criterias,
        /// FilterVmModel.CurrentFilter selects its first entry, so equality is the comparison
        /// chosen by default.
        /// </summary>
        public static List<ICriteriaComparer<TElement, TParameter, object>> GetAllStringCriteriaComparers() =>
            new List<ICriteriaComparer<TElement, TParameter, object>>
            {
                new IsStringEqual<TElement, TParameter>(),
                new IsStringNotEqual<TElement, TParameter>(),
                new IsStringNotEmpty<TElement, TParameter>(),
            };

        /// <summary>
        /// The six numeric comparisons: equal, not equal, greater, greater or equal, less, and less
        /// or equal. As with the string list, equality comes first and so is the default once this
        /// list is offered.
        /// </summary>
        public static List<ICriteriaComparer<TElement, TParameter, object>> GetAllDoubleCriteriaComparers() =>
            new List<ICriteriaComparer<TElement, TParameter, object>>
            {
                new IsDoubleEqual<TElement, TParameter>(),
                new IsDoubleNotEqual<TElement, TParameter>(),
                new IsDoubleGreater<TElement, TParameter>(),
                new IsDoubleGreaterOrEqauls<TElement, TParameter>(),
                new IsDoubleLess<TElement, TParameter>(),
                new IsDoubleLessOrEquals<TElement, TParameter>(),
            };

        /// <summary>Yes and no.</summary>
        public static List<ICriteriaComparer<TElement, TParameter, object>> GetAllYesNoCriterias() =>
            new List<ICriteriaComparer<TElement, TParameter, object>>
            {
                new BooleanYes<TElement, TParameter>(),
                new BooleanNo<TElement, TParameter>(),
            };
    }
}
