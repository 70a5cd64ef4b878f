/*
 * Reads a value of an item and hands it out as an object.
 */
namespace LanmeNo.Common.ValueProviders.Interfaces;

public interface IValueAsObjectProvider<T> : IValueProvider<T, object>
{
}
