/*
 * Contract for writing a value onto an item, reporting the outcome as a bool.
 */
namespace LanmeNo.Common.ValueProviders.Interfaces;

public interface IValueSetter<T, TValue>
{
    bool SetValue(T item, TValue value);
}
