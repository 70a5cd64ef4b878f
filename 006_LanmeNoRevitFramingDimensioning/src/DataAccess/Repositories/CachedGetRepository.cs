/*
 * Reads the wrapped repository once, on first use, and serves all later list and id reads from an
 * in-memory dictionary keyed by the id function. The cache is never refreshed, so later changes in
 * the source are not seen.
 */
using LanmeNo.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class CachedGetRepository<T> : IGetRepositoryWithMaybe<T>, IGetRepositoryWithId<T>
    {
        private IDictionary<object, T> _cachedItems;
        private readonly IGetRepositoryWithMaybe<T> _repositoryToCache;
        private readonly Func<T, object> _idProvider;

        public CachedGetRepository(IGetRepositoryWithMaybe<T> repositoryToCache, Func<T, object> idProvider)
        {
            this._repositoryToCache = repositoryToCache;
            this._idProvider = idProvider;
        }

        public List<T> Get()
        {
            return GetCachedItems().Values.ToList();
        }

        public Maybe<T> Get(string id)
        {
            var cachedItems = GetCachedItems();
            // Keys are compared by object equality, so a string id matches only a key that is an
            // equal string.
            return cachedItems.ContainsKey(id) ? Maybe<T>.Some(cachedItems[id]) : Maybe<T>.None();
        }

        private IDictionary<object, T> GetCachedItems()
        {
            if (_cachedItems == null)
            {
                CacheItems();
            }

            return _cachedItems;
        }

        private void CacheItems()
        {
            _cachedItems = new Dictionary<object, T>();
            foreach (var item in _repositoryToCache.Get())
            {
                var id = _idProvider(item);
                // When two items share an id, the first one read is kept and the later ones are
                // dropped.
                if (!_cachedItems.ContainsKey(id))
                {
                    _cachedItems.Add(id, item);
                }
            }
        }
    }
}
