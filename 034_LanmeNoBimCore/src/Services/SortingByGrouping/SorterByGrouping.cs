/*
 * Sorts BIM elements by several keys in priority order through a chain of Sorter objects, one per
 * key provider. Each sorter groups items by its key, orders the groups, then hands each group to
 * the next sorter. Results are flattened group by group, so a later key only reorders items that
 * share every earlier key. If sorting throws, the whole call returns its input unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using LanmeNo.Common.Grouping;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities.Comparers;
using LanmeNo.BimCore.Models.BimElement;

namespace LanmeNo.BimCore.Services.SortingByGrouping
{
    public class SorterByGrouping : IValueProvider<IEnumerable<IBimElement>, IEnumerable<IBimElement>>
    {
        private Sorter<IBimElement> _sorter;

        public SorterByGrouping(List<ISortingKeyProvider<IBimElement>> sortAndGroupProviders)
        {
            List<Sorter<IBimElement>> sorters = new List<Sorter<IBimElement>>();

            sortAndGroupProviders.ForEach(x => sorters.Add(new Sorter<IBimElement>(x)));

            // Links each sorter to its successor, working from the back. With keys [Level, Type],
            // sorters[0] groups by Level and passes each Level group to sorters[1]. The list needs
            // at least one provider, since sorters[0] throws otherwise.
            for (int i = sorters.Count - 2; i >= 0; i--)
            {
                sorters[i].NextSorter = sorters[i + 1];
            }

            _sorter = sorters[0];
        }

        public IEnumerable<IBimElement> Provide(IEnumerable<IBimElement> items)
        {
            try
            {
                return _sorter.Provide(items);
            }
            catch
            {
            }

            return items;
        }
    }

    public class Sorter<T> : IValueProvider<IEnumerable<T>, IEnumerable<T>>
    {
        private ISortingKeyProvider<T> _keyProvider;

        public Sorter<T> NextSorter { get; set; } = null;

        public Sorter(ISortingKeyProvider<T> keyProvider)
        {
            _keyProvider = keyProvider;
        }

        public IEnumerable<T> Provide(IEnumerable<T> items)
        {
            List<T> result = new List<T>();

            // Null keys become an empty string, so all of them fall into one group instead of
            // failing the comparer.
            IEnumerable<IGrouping<object, T>> itemOrdered = items.GroupBy(x => _keyProvider.Provide(x) ?? "");

            if (itemOrdered.Any())
            {
                if (_keyProvider.Order == SortOrder.Descending)
                {
                    itemOrdered = itemOrdered.OrderByDescending(x => x.Key, new AlphanumComparatorIvariantCultureInfo<object>());
                }
                else
                {
                    itemOrdered = itemOrdered.OrderBy(x => x.Key, new AlphanumComparatorIvariantCultureInfo<object>());
                }

                foreach (var i in itemOrdered)
                {
                    // The last sorter keeps each group's items in input order, because GroupBy
                    // preserves element order within a group.
                    result.AddRange(NextSorter == null ? i.ToList() : NextSorter.Provide(i.ToList()));
                }
            }
            return result;
        }
    }
}
