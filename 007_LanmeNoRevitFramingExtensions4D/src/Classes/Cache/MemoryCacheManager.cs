/*
 * The in-memory cache behind GlobalCache: entries live in a dictionary under their key, or under
 * their type's full name for the typed overloads, until they are removed or cleared.
 */
using System;
using System.Collections.Concurrent;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Cache
{
    /// <summary>
    /// Keeps objects in a thread-safe dictionary keyed by string, and nothing expires. The typed
    /// overloads use the type's full name as the key, so they read and write the same entries as
    /// the string-keyed calls.
    /// </summary>
    public class MemoryCacheManager : ICacheManager
    {
        private readonly ConcurrentDictionary<string, object> _entries = new ConcurrentDictionary<string, object>();

        private static string KeyOf<T>() => typeof(T).FullName;

        /// <summary>
        /// A stored value of another type, or a stored null, gives null rather than an exception.
        /// </summary>
        public T Get<T>(string key) where T : class => _entries.TryGetValue(key, out var value) ? value as T : null;

        /// <summary>
        /// A missing or mismatched entry gives default, for example 0 for int, so a stored 0 looks
        /// the same as no entry.
        /// </summary>
        public T GetBuiltInType<T>(string key) => _entries.TryGetValue(key, out var value) && value is T typed ? typed : default;

        public T Get<T>(string key, Func<T> factory) where T : class
        {
            // Lookup and store are separate steps, so two threads may both run the factory and the
            // later Set wins. A null result is stored, and the factory runs again on the next
            // call.
            var value = Get<T>(key);
            if (value == null && factory != null)
            {
                value = factory();
                Set(key, value);
            }
            return value;
        }

        public T Get<T>() where T : class => Get<T>(KeyOf<T>());

        public T Get<T>(Func<T> factory) where T : class => Get(KeyOf<T>(), factory);

        public void Set(string key, object data) => _entries[key] = data;

        public bool IsSet(string key) => _entries.ContainsKey(key);

        public void Remove(string key) => _entries.TryRemove(key, out _);

        public void Remove<T>() where T : class => Remove(KeyOf<T>());

        public void Clear() => _entries.Clear();

        public void Dispose() => Clear();
    }
}
