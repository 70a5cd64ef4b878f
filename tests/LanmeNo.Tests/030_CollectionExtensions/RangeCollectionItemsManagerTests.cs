/*
 * Tests that ProcessToFromRanges turns a list of ranges into a chain in which each range starts
 * where the previous one ended, with the first start set to the given value. Each result is
 * rendered as "from-to" pairs, so a whole chain can be compared as one string.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions.RangedCollection;
using Xunit;

namespace LanmeNo.Tests.CollectionExtensions
{
    public class RangeCollectionItemsManagerTests
    {
        private class Range : IRangeCollectionItem
        {
            public Range(double from, double to) { From = from; To = to; }
            public double From { get; set; }
            public double To { get; set; }
        }

        private static string Process(double start, params Range[] ranges)
            => string.Join(" ", new RangeCollectionItemsManager<Range>()
                .ProcessToFromRanges(ranges.ToList(), start).Select(r => $"{r.From}-{r.To}"));

        [Fact]
        public void Ranges_are_chained_end_to_start()
        {
            // Overlap trimmed, covered range dropped.
            Assert.Equal("0-10 10-15 15-20", Process(0, new Range(0, 10), new Range(8, 15), new Range(15, 20), new Range(12, 14)));
        }

        [Fact]
        public void Gaps_are_closed_and_first_start_is_set()
        {
            // The start value 2 replaces the first From of 0. The gaps 10-12 and 15-17 are closed
            // by moving each From back to the previous To: 12-15 becomes 10-15, and 17-20 becomes
            // 15-20.
            Assert.Equal("2-10 10-15 15-20", Process(2, new Range(0, 10), new Range(12, 15), new Range(17, 20)));
        }

        [Fact]
        public void Empty_and_zero_length_ranges()
        {
            Assert.Equal("", Process(0));
            // An empty list yields an empty string, and the zero-length 10-10 range disappears
            // from the chain.
            Assert.Equal("0-10 10-12", Process(0, new Range(0, 10), new Range(10, 10), new Range(10, 12)));
        }
    }
}
