/*
 * Narrows a wrapped repository to the items the allow predicate accepts, for both the list read
 * and the id read, without changing the items themselves.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.DecoratingRepositories
{
    public class FilterableRepository<T> : IGetRepositoryWithMaybe<T>, IGetRepositoryWithId<T>
    {
        private Func<T, bool> _allower;
        private IGetRepositoryWithMaybe<T> _repository;

        public FilterableRepository(IGetRepositoryWithMaybe<T> repository, Func<T, bool> allower)
        {
            this._repository = repository;
            this._allower = allower;
        }

        public List<T> Get()
        {
            return _repository.Get().Where(i => _allower(i)).ToList();
        }

        public Maybe<T> Get(string id)
        {
            var item = _repository.Get(id);
            // Stays None when the id is not found. When the item is found, the found Maybe is
            // passed on unchanged if allowed, and is otherwise replaced by None.
            var result = Maybe<T>.None();
            item.Do(i =>
           {
               result = _allower(i) ? item : Maybe<T>.None();
           });

            return result;
        }
    }
}
