/*
 * Gives back the item it is asked about, as the formatter that leaves a value as it is.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ValueProviders.Implementations
{
    public class GenericEmptyValueProvider<T> : IValueProvider<T, T>
    {
        public T Provide(T item) => item;
    }
}
