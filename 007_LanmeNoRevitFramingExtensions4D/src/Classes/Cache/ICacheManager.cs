/*
 * Caches objects under string keys or under their type, so callers can fetch a stored value, or
 * pass a factory to the overloads that take one, and can set, test, remove or clear entries. The
 * class-constrained Get overloads cover reference types, while GetBuiltInType has no constraint
 * and so can also return value types such as numbers or flags. Set takes any object, so reading a
 * key back with a different type than was stored is not caught at compile time.
 */
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Cache
{
    /// <summary>
    /// It derives from IDisposable, so whoever creates an implementation should dispose it once the
    /// cached data is no longer needed; Remove&lt;T&gt; pairs with the type-keyed Get overloads.
    /// </summary>
    public interface ICacheManager : IDisposable
    {
        /// <summary>
        /// Get cached data with string key
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="key">Cache key</param>
        /// <returns>Cached data</returns>
        T Get<T>(string key) where T : class;
        /// <summary>
        /// Get cached data with string key
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="key">Cache key</param>
        /// <returns>Cached data</returns>
        T GetBuiltInType<T>(string key);

        /// <summary>
        /// Get cached data with string key and func function
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="key">Cache key</param>
        /// <param name="factory">Data factory creator</param>
        /// <returns>Cached data</returns>
        T Get<T>(string key, Func<T> factory) where T : class;

        /// <summary>
        /// Get cached data with data type key
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <returns>Cached data</returns>
        T Get<T>() where T : class;

        /// <summary>
        /// Get cached data with data type key and func function
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="factory">Data factory creator</param>
        /// <returns>Cached data</returns>
        T Get<T>(Func<T> factory) where T : class;

        /// <summary>
        /// Set cached data
        /// </summary>
        /// <param name="key">Cache key</param>
        /// <param name="data">Cached data (***Note that there is no type-safety***)</param>
        void Set(string key, object data);

        /// <summary>
        /// Check if data was cached
        /// </summary>
        /// <param name="key">Cache key</param>
        /// <returns>True if there's data which was cached. Otherwise False.</returns>
        bool IsSet(string key);

        /// <summary>
        /// Remove cached data
        /// </summary>
        /// <param name="key">Cache key</param>
        void Remove(string key);

        /// <summary>
        /// Remove cached data
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        void Remove<T>() where T : class;

        /// <summary>
        /// Clear all data from cache
        /// </summary>
        void Clear();
    }
}
