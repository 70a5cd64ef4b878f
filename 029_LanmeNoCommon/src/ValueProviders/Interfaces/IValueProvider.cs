/*
 * Contracts computing a TValue from one, two or three inputs, told apart only by their number of
 * generic parameters.
 */
namespace LanmeNo.Common.ValueProviders.Interfaces;

public interface IValueProvider<T, TValue>
{
    TValue Provide(T item);
}

public interface IValueProvider<T, Y, TValue>
{
    TValue Provide(T tItem, Y yItem);
}

public interface IValueProvider<T, Y, X, TValue>
{
    TValue Provide(T tItem, Y yItem, X xItem);
}
