/*
 * Disposable cache keyed by string or by type. Some getters take a factory, and the cache can also
 * set, check, remove and clear entries.
 */
using System;

namespace LanmeNo.Common.Services.Caching {
    public interface ICacheManager : IDisposable {
        T Get<T>(string key) where T : class;
        T GetBuiltInType<T>(string key);
        T Get<T>(string key, Func<T> factory) where T : class;
        T Get<T>() where T : class;
        T Get<T>(Func<T> factory) where T : class;
        void Set(string key, object data);
        bool IsSet(string key);
        void Remove(string key);
        void Remove<T>() where T : class;
        void Clear();
    }
}
