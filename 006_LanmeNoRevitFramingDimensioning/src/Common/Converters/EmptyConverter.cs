/*
 * Identity converter: Provide returns the input item unchanged, for use where a conversion step is
 * required.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.Common.Converters
{
    public class EmptyConverter<T> : LanmeNo.Common.ValueProviders.Interfaces.IValueProvider<T, T>
    {
        public T Provide(T item)
        {
            return item;
        }
    }
}
