/*
 * Does nothing: Save and Delete ignore their argument, Get returns a new empty list on each call,
 * and Get(id) returns Maybe None for any id.
 */
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities;

namespace LanmeNo.Repository.Repositories.Implementations
{
    public class EmptyRepository<T> : IRepositoryWithMaybe<T>
    {
        public void Save(T item)
        {
            //nothing
        }

        public void Delete(T item)
        {
            //nothing
        }

        public List<T> Get()
        {
            return new List<T>();
        }

        public Maybe<T> Get(string id)
        {
            return Maybe<T>.None();
        }
    }
}
