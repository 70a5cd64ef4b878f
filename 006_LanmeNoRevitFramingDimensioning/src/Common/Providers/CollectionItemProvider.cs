/*
 * Finds the first item whose provided value equals a fixed comparison value. It uses
 * object.Equals, so boxed values compare by value, and returns default when nothing matches or the
 * collection is empty.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.Common.Providers
{
    public class CollectionItemProvider<T> : ICollectionItemProvider<T>
    {
        IValueProvider<T, object> _valueProvider;
        object _comparerTo;
        public CollectionItemProvider(IValueProvider<T, object> valueProvider, object comparerTo)
        {
            _valueProvider = valueProvider;

            _comparerTo = comparerTo;
        }

        public T Provide(IEnumerable<T> items)
        {
            return items.FirstOrDefault(i => Equals(_valueProvider.Provide(i), _comparerTo));
        }
    }
}
