/*
 * Adds saving and deleting an item to list and id lookup.
 */
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface IRepositoryWithMaybe<T> : IGetRepositoryWithMaybe<T>
{
    void Delete(T item);
    void Save(T item);
}
