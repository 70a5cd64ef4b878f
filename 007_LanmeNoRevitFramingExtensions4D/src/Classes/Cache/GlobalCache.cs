/*
 * Provides one shared static cache manager, created as an in-memory manager on first read and
 * returned on each later read.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Cache
{
    public static class GlobalCache
    {
        private static ICacheManager _cacheManager;

        public static ICacheManager CacheManager
        {
            get
            {
                if (_cacheManager == null)
                {
                    _cacheManager = new MemoryCacheManager();
                }
                return _cacheManager;
            }
        }
    }
}
