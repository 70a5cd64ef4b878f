/*
 * Sorting key provider that gives every item the same (null) key, so sorting by it keeps the
 * items' order.
 */
using System.Data.SqlClient;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Grouping
{
    public class EmptyGenericSortingKeyProvider<T> : ISortingKeyProvider<T>
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public IValueProvider<T, object> KeyValueProvider { get; set; }
        public IValueProvider<object, object> KeyValueFormatter { get; set; } = new GenericEmptyValueProvider<object>();
        public string SplitValueCharacter { get; set; }
        public int TakeSplitMember { get; set; }
        public int NumberOfLetters { get; set; }
        public SortOrder Order { get; set; } = SortOrder.Unspecified;

        public object Provide(T item) => null;
    }
}
