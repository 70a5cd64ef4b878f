/*
 * Adapts a category-aware repository of T into one of TCast, adding category reads to the pattern
 * of the plain cast repository. Each list read fetches from the wrapped repository, drops the
 * items the filter rejects and only then converts them, so the caster never sees a rejected item.
 * This holds whether the read is for all items, for one category id or for a set of built-in
 * categories. The id read converts the one item found.
 */
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.DecoratingRepositories
{
    public class CastRepositoryWithCategory<T, TCast> : IGetRepositoryWithCategoryAndId<TCast>, IGetRepositoryWithId<TCast>, IRepositoryGetForCategory<TCast> where TCast : class
    {
        private readonly IGetRepositoryWithCategoryAndId<T> _repository;
        private readonly Func<T, TCast> _caster;
        private readonly Func<T, bool> _filter;

        public CastRepositoryWithCategory(IGetRepositoryWithCategoryAndId<T> repository, Func<T, TCast> caster)
          : this(repository, caster, t => true)
        {
        }

        public CastRepositoryWithCategory(
          IGetRepositoryWithCategoryAndId<T> repository,
          Func<T, TCast> caster,
          Func<T, bool> filter)
        {
            this._repository = repository;
            this._caster = caster;
            this._filter = filter;
        }

        public List<TCast> Get() => this._repository.Get().Where<T>(this._filter).Select<T, TCast>(i => _caster(i)).ToList<TCast>();

        public Maybe<TCast> Get(string id)
        {
            var item = _repository.Get(id);
            if (!item.HasValue)
                return Maybe<TCast>.None();
            return Maybe<TCast>.Some(CastItem(item.Value));
        }

        /// <summary>
        /// The category id is passed through unchanged; any caching or lookup by category belongs
        /// to the wrapped repository.
        /// </summary>
        public List<TCast> GetForCatagory(long categoryId) => this._repository.GetForCatagory(categoryId).Where<T>(this._filter).Select<T, TCast>(i => _caster(i)).ToList<TCast>();

        public List<TCast> GetForCategories(IEnumerable<BuiltInCategory> categories) => _repository.GetForCategories(categories).Where<T>(this._filter).Select<T, TCast>(i => _caster(i)).ToList<TCast>();

        private TCast CastItem(T i) => this._caster(i);
    }
}
