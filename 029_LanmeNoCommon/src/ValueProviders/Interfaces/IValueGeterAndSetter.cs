/*
 * Reads and writes a TValue on an item, and holds a provider mapping that item to TSource.
 */
namespace LanmeNo.Common.ValueProviders.Interfaces;

public interface IValueGeterAndSetter<T, TSource, TValue> : IValueProvider<T, TValue>, IValueSetter<T, TValue>
{
    IValueProvider<T, TSource> ParameterProvider { get; set; }
}
