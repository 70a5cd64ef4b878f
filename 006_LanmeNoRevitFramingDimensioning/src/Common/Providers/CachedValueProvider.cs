/*
 * Memoizes a value provider per key. The id function maps each input to a key, and the first value
 * computed for that key is returned for every later input with an equal key.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.Common.Providers
{
    public class CachedValueProvider<THelper, T> : IValueProvider<THelper, T>
    {
        readonly IValueProvider<THelper, T> _mainValueProvider;
        readonly Func<THelper, object> _idProvider;
        readonly Dictionary<object, T> _cahcedItems;

        public CachedValueProvider(IValueProvider<THelper, T> mainValueProvider, Func<THelper, object> idProvider)
        {

            _idProvider = idProvider;
            _mainValueProvider = mainValueProvider;

            _cahcedItems = new Dictionary<object, T>();
        }

        public T Provide(THelper item)
        {
            T result = default(T);
            var key = _idProvider.Invoke(item);

            // Any result, null or default included, is stored and reused. A null key makes the
            // dictionary throw.
            if (_cahcedItems.TryGetValue(key, out result))
            {
                return result;
            }

            result = _mainValueProvider.Provide(item);
            _cahcedItems[key] = result;

            return result;
        }
    }
}
