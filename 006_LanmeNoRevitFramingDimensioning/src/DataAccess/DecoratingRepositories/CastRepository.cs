/*
 * Wraps a repository of T so callers receive TCast values: the list read keeps only the items that
 * pass the filter and converts each one with the caster, while the id read converts the single
 * item it finds. Both reads go to the wrapped repository on every call, and nothing is cached.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.DecoratingRepositories
{
    public class CastRepository<T, TCast> : IGetRepositoryWithMaybe<TCast>, IGetRepositoryWithId<TCast> where TCast : class
    {
        private IGetRepositoryWithMaybe<T> _repository;
        private Func<T, TCast> _caster;
        private Func<T, bool> _filter;

        public CastRepository(IGetRepositoryWithMaybe<T> repository, Func<T, TCast> caster)
          : this(repository, caster, (Func<T, bool>)(t => true))
        {
        }

        public CastRepository(IGetRepositoryWithMaybe<T> repository, Func<T, TCast> caster, Func<T, bool> filter)
        {
            this._repository = repository;
            this._caster = caster;
            this._filter = filter;
        }

        public List<TCast> Get()
        {
            return _repository.Get().Where(_filter).Select(i => _caster(i)).ToList();
        }

        public Maybe<TCast> Get(string id)
        {
            var item = _repository.Get(id);
            if (!item.HasValue)
                return Maybe<TCast>.None();
            return Maybe<TCast>.Some(_caster(item.Value));
        }
    }
}
