/*
 * Produces one key part for an item: a value provider and a formatter, plus the split character,
 * split member index and letter count used to cut the text.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.Grouping {
    public interface IKeyProvider<T> {
        string Guid { get; set; }
        string Name { get; set; }
        IValueProvider<T, object> KeyValueProvider { get; set; }
        IValueProvider<object, object> KeyValueFormatter { get; set; }
        string SplitValueCharacter { get; set; }
        int TakeSplitMember { get; set; }
        int NumberOfLetters { get; set; }

        object Provide(T item);
    }
}
