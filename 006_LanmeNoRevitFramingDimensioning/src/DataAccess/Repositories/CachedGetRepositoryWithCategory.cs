/*
 * Caches a category-aware repository in two independent stores. The first is a full dictionary
 * keyed by id, filled from the complete list on first need; the second is a per-category list
 * dictionary, filled one category at a time as each is requested. Neither store is refreshed, and
 * filling one does not fill the other.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class CachedGetRepositoryWithCategory<T> : IGetRepositoryWithCategoryAndId<T>, IGetRepositoryWithId<T>, IRepositoryGetForCategory<T>
    {
        private IDictionary<object, T> _cachedItems;
        private readonly IGetRepositoryWithCategoryAndId<T> _repositoryToCache;
        private readonly Func<T, object> _idProvider;

        Dictionary<long, List<T>> _cachedCategoryItems = new Dictionary<long, List<T>>();

        public CachedGetRepositoryWithCategory(
          IGetRepositoryWithCategoryAndId<T> repositoryToCache,
          Func<T, object> idProvider)
        {
            this._repositoryToCache = repositoryToCache;
            this._idProvider = idProvider;
        }

        public List<T> Get() => this.GetCachedItems().Values.ToList<T>();

        public Maybe<T> Get(string id)
        {
            // Category lists loaded so far are searched first, so an item can be found here
            // without loading the full list. The id function must return strings or null for these
            // items, because its result is cast to string.
            foreach (var item in _cachedCategoryItems)
            {
                var val = item.Value.Find(x => (string)_idProvider(x) == id);
                if (val != null)
                    return Maybe<T>.Some(val);
            }


            IDictionary<object, T> cachedItems = this.GetCachedItems();
            return cachedItems.ContainsKey(id) ? Maybe<T>.Some(cachedItems[id]) : Maybe<T>.None();
        }

        private IDictionary<object, T> GetCachedItems()
        {
            if (this._cachedItems == null)
                this.CacheItems();
            return this._cachedItems;
        }

        private void CacheItems()
        {
            this._cachedItems = new Dictionary<object, T>();
            foreach (T obj in this._repositoryToCache.Get())
            {
                object key = this._idProvider(obj);
                if (!this._cachedItems.ContainsKey(key))
                    this._cachedItems.Add(key, obj);
            }
        }

        public List<T> GetForCatagory(long categoryId)
        {
            if (!_cachedCategoryItems.ContainsKey(categoryId))
            {
                _cachedCategoryItems.Add(categoryId, _repositoryToCache.GetForCatagory(categoryId));
            }

            // The same list instance is returned on every call for a category, so changes a caller
            // makes to it also change the cache.
            return _cachedCategoryItems[categoryId];
        }
        /// <summary>
        /// Results are concatenated in the order the categories are given; a category listed twice
        /// contributes its items twice.
        /// </summary>
        public List<T> GetForCategories(IEnumerable<BuiltInCategory> categories) => categories.SelectMany<BuiltInCategory, T>(GetItemsForCategory).ToList();

        private IEnumerable<T> GetItemsForCategory(BuiltInCategory bic) => this.GetForCatagory((long)bic);
    }
}
