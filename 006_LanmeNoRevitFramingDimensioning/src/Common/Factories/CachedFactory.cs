/*
 * Creates each object once per key: the id function maps a helper to a key, and later helpers with
 * an equal key get the same stored instance.
 */
namespace LanmeNo.Revit.FramingDimensioning.Common.Factories
{
    public class CachedFactory<T, THelper> : IFactory<T, THelper>
    {
        Dictionary<object, T> _cachedItems;
        Func<THelper, object> _idProvider;
        IFactory<T, THelper> _factory;
        public CachedFactory(IFactory<T, THelper> factory, Func<THelper, object> idProvider)
        {
            _factory = factory;
            _idProvider = idProvider;
            _cachedItems = new Dictionary<object, T>();
        }

        public T Create(THelper helper)
        {
            var id = _idProvider.Invoke(helper);
            var element = default(T);

            // Any created result, null included, is stored, so the inner factory is never called
            // twice for one key; a null key makes the dictionary throw.
            if (!_cachedItems.TryGetValue(id, out element))
            {
                element = _factory.Create(helper);
                _cachedItems.Add(id, element);
            }

            return element;
        }
    }
}
