/*
 * Checks the four count-comparison extensions on an IList against a five-item list, testing each
 * on both sides of its boundary.
 */
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using Xunit;

namespace LanmeNo.Tests.CollectionExtensions
{
    public class IListExtensionsTests
    {
        [Fact]
        public void Count_checks_compare_the_list_count_with_the_given_count()
        {
            IList<int> five = new List<int> { 1, 2, 3, 4, 5 };

            Assert.True(five.CountIsLess(10));
            Assert.False(five.CountIsMore(10));
            // With five items the boundary is 5: LessOrEqual holds at 5 but not at 4, and
            // MoreOrEqual holds at 5 but not at 6.
            Assert.True(five.CountIsLessOrEqual(5));
            Assert.False(five.CountIsLessOrEqual(4));
            Assert.True(five.CountIsMoreOrEqual(5));
            Assert.False(five.CountIsMoreOrEqual(6));
        }
    }
}
