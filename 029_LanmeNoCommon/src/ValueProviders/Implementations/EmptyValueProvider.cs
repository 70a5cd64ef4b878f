/*
 * A getter-setter with nothing behind it: reads the type's default value, and setting always fails.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ValueProviders.Implementations
{
    public class EmptyValueProvider<T, TSource, TValue> : IValueGeterAndSetter<T, TSource, TValue>
    {
        public IValueProvider<T, TSource> ParameterProvider { get; set; }

        public TValue Provide(T item) => default;

        public bool SetValue(T item, TValue value) => false;
    }
}
