/*
 * Wraps a provider and keeps its first non-null result, returning that same object on every later
 * call.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.Common.Providers
{
    public class CachedProvider<T> : IProvider<T> where T : class
    {
        IProvider<T> _provider;

        T _cachedItem;

        public CachedProvider(IProvider<T> provider)
        {
            _provider = provider;
            _cachedItem = null;
        }

        public T Provide()
        {
            // A null result is not cached, so the inner provider is asked again on the next call.
            if (_cachedItem == null)
            {
                _cachedItem = _provider.Provide();
            }

            return _cachedItem;
        }
    }
}
