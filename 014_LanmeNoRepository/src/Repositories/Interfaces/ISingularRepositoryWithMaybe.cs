/*
 * Declares reading one T as Maybe<T> and saving it, without ids.
 */
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface ISingularRepositoryWithMaybe<T>
{
    Maybe<T> Get();
    void Save(T item);
}
