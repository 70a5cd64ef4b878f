/*
 * Checks the filtering comparers for booleans, doubles and strings. They are called through a
 * small helper in which the element itself is its own value. Boolean comparers read yes and no
 * from text or bool. Double comparers parse text numbers within a tolerance, pass everything when
 * the criteria is blank, and fail values that are blank or not numbers. String comparers ignore
 * case and treat blank as empty.
 */
using System;
using System.Globalization;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using Xunit;

namespace LanmeNo.Tests.Common
{
    public class FilteringTests
    {
        /// <summary>The element is its own value.</summary>
        private class ElementValue : IValueGeterAndSetter<object, object, object>
        {
            public IValueProvider<object, object> ParameterProvider { get; set; }
            /// <summary>
            /// The element is returned unchanged, so each value is simply the test's input.
            /// </summary>
            public object Provide(object item) => item;
            /// <summary>
            /// Writing is never done, and false is returned.
            /// </summary>
            public bool SetValue(object item, object value) => false;
        }

        private static readonly ElementValue Value = new ElementValue();

        private static bool Meets(ICriteriaComparer<object, object, object> comparer, object element, object criteria = null)
            => comparer.MeetsCriteria(element, Value, criteria);

        /// <summary>
        /// xUnit builds a new instance for each test, so the invariant culture is set before every
        /// test and "9.99995" parses with a dot.
        /// </summary>
        public FilteringTests() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        [Fact]
        public void Boolean_comparers_read_yes_and_no_from_text()
        {
            Assert.True(Meets(new BooleanYes<object, object>(), "1"));
            Assert.True(Meets(new BooleanYes<object, object>(), true));
            Assert.False(Meets(new BooleanYes<object, object>(), null));
            // "FALSE" in capitals still reads as no.
            Assert.True(Meets(new BooleanNo<object, object>(), "FALSE"));
            Assert.False(Meets(new BooleanNo<object, object>(), null));
            Assert.True(Meets(new BooleanNotYes<object, object>(), null));
            Assert.False(Meets(new BooleanNotNo<object, object>(), "0"));
        }

        [Fact]
        public void Double_comparers_compare_numbers_within_the_tolerance()
        {
            Assert.True(Meets(new IsDoubleGreater<object, object>(), "12", "10"));
            // Greater is strict, so 10 is not greater than 10.
            Assert.False(Meets(new IsDoubleGreater<object, object>(), "10", "10"));
            Assert.True(Meets(new IsDoubleGreaterOrEqauls<object, object>(), "9.99995", "10"));
            // The value may be an int while the criteria is text.
            Assert.True(Meets(new IsDoubleLess<object, object>(), 3, "5"));
            Assert.True(Meets(new IsDoubleLessOrEquals<object, object>(), "10.00005", "10"));
            Assert.False(Meets(new IsDoubleNotEqual<object, object>(), "4", "4.00001"));
            Assert.True(Meets(new IsDoubleEqual<object, object>(), 5, "5.00001"));
        }

        [Fact]
        public void Double_comparers_pass_everything_on_blank_criteria_and_nothing_on_blank_or_text_values()
        {
            // Whitespace criteria pass every value, even null.
            Assert.True(Meets(new IsDoubleGreater<object, object>(), null, " "));
            Assert.False(Meets(new IsDoubleLess<object, object>(), "", "5"));
            // Text that is not a number fails even against a valid criteria.
            Assert.False(Meets(new IsDoubleLess<object, object>(), "abc", "5"));
            // An object with no numeric value fails equal even against a numeric criteria.
            Assert.False(Meets(new IsDoubleEqual<object, object>(), new object(), 1));
        }

        [Fact]
        public void Equal_comparer_matches_nothing_on_text_or_blank_values()
        {
            Assert.False(Meets(new IsDoubleEqual<object, object>(), "abc", "5"));
            Assert.False(Meets(new IsDoubleEqual<object, object>(), "", "5"));
        }

        [Fact]
        public void String_comparers_ignore_case_and_blank_values()
        {
            // "Abc" and "aBC" are equal, because case is ignored.
            Assert.True(Meets(new IsStringEqual<object, object>(), "Abc", "aBC"));
            // Two nulls count as equal.
            Assert.True(Meets(new IsStringEqual<object, object>(), null, null));
            Assert.False(Meets(new IsStringNotEqual<object, object>(), "Abc", "abc"));
            Assert.True(Meets(new IsStringNotEqual<object, object>(), "a", "b"));
            Assert.False(Meets(new IsStringNotEmpty<object, object>(), "  "));
            Assert.True(Meets(new IsStringNotEmpty<object, object>(), "0"));
        }
    }
}
