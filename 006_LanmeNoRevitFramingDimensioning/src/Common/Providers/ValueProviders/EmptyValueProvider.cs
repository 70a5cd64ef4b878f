/*
 * Value provider that ignores its input and always returns null as the item's value.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.Common.Providers.ValueProviders
{
    public class EmptyValueProvider<T> : IValueAsObjectProvider<T>
    {
        public object Provide(T item)
        {
            return null;
        }
    }
}
