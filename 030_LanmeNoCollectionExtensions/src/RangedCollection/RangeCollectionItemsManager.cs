/*
 * Rewrites a list of ranges so that the first range starts at a given value and each later range
 * starts where the one before it ends. The public method sets the first From. A recursive private
 * method then walks from index 1, carrying the previous To as nextFrom. At each step it trims or
 * extends a range's From, or removes ranges that the previous end already covers.
 */
using LanmeNo.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CollectionExtensions.RangedCollection
{
    public class RangeCollectionItemsManager<T> where T : IRangeCollectionItem
    {
        /// <summary>
        /// Example with start 0 and input [0-10], [8-15], [15-20], [12-14]: [8-15] becomes [10-15],
        /// [15-20] stays as it is, and [12-14] is removed because it ends before 20. The result is
        /// [0-10], [10-15], [15-20].
        /// </summary>
        public List<T> ProcessToFromRanges(List<T> ranges, double fromStartValue = 0)
        {
            try
            {
                // Only the list is new; for reference-type items, From is changed on the caller's
                // own objects.
                var ret = ranges.Select(x => x).ToList();

                var itemInRange = ret[0];
                if (!itemInRange.From.IsDoublesEqual(fromStartValue))
                {
                    itemInRange = ret[0];
                    itemInRange.From = fromStartValue;
                }

                if (ret.Count > 1)
                {
                    itemInRange = ret[0];
                    // Recursion starts at index 1, using the first range's To as the start the
                    // second range must take.
                    ProcessToFromRanges(ref ret, itemInRange.To, 1);
                }

                return ret;
            }
            catch { }

            // Any exception, including ret[0] on an empty list, ends up here, and an empty list is
            // returned.
            return new List<T>();
        }

        /// <summary>
        /// ref lets removals and index moves act on the same list across recursive calls. Index
        /// advances only when a range is kept, so after RemoveAt the same index is checked again
        /// with the next item.
        /// </summary>
        private void ProcessToFromRanges(ref List<T> collection, double nextFrom, int index)
        {
            int last = collection.Count - 1;

            var itemInRange = collection[index];
            if (!itemInRange.From.IsDoublesEqual(nextFrom))
            {
                itemInRange = collection[index];
                // A gap before this range: From is pulled back to nextFrom. On the last item index
                // does not advance, so the next call sees equal starts and takes the equal-start
                // branch.
                if (itemInRange.From > nextFrom)
                {
                    itemInRange = collection[index];
                    itemInRange.From = nextFrom;

                    if (last > index)
                    {
                        itemInRange = collection[index];
                        nextFrom = itemInRange.To;
                        ++index;
                    }
                }
                else if (itemInRange.From < nextFrom && itemInRange.To.IsDoublesEqual(nextFrom))
                {
                    // The range lies entirely before nextFrom, ending exactly at it, so it is
                    // dropped.
                    collection.RemoveAt(index);
                }
                else if (itemInRange.From < nextFrom && itemInRange.To > nextFrom)
                {
                    // The range straddles nextFrom: its start is trimmed forward and its end
                    // becomes the next required start.
                    itemInRange = collection[index];
                    itemInRange.From = nextFrom;

                    if (last > index)
                    {
                        itemInRange = collection[index];
                        nextFrom = itemInRange.To;
                        ++index;
                    }
                }
                else if (itemInRange.To < nextFrom || itemInRange.To.IsDoublesEqual(nextFrom))
                {
                    // A range ending before or at nextFrom is fully covered by the previous one
                    // and is removed.
                    collection.RemoveAt(index);
                }
                else
                {
                    itemInRange = collection[index];
                    nextFrom = itemInRange.To;
                    ++index;
                }

            }
            else
            {
                itemInRange = collection[index];

                if (itemInRange.From.IsDoublesEqual(nextFrom))
                {
                    itemInRange = collection[index];
                    // A range that starts at nextFrom but has zero or negative length is removed.
                    if (itemInRange.To < nextFrom || itemInRange.To.IsDoublesEqual(nextFrom))
                    {
                        collection.RemoveAt(index);
                    }
                    else
                    {
                        itemInRange = collection[index];
                        nextFrom = itemInRange.To;
                        ++index;
                    }
                }
                else
                {
                    itemInRange = collection[index];
                    nextFrom = itemInRange.To;
                    ++index;
                }
            }

            // Recursion stops once index passes the last item; each kept or removed range adds one
            // level of depth.
            if (index <= collection.Count - 1)
                ProcessToFromRanges(ref collection, nextFrom, index);
        }
    }
}
