/*
 * Contract for anything that yields a value of type T without taking input.
 */
namespace LanmeNo.Common.ValueProviders.Interfaces;

public interface IProvider<T>
{
    T Provide();
}
