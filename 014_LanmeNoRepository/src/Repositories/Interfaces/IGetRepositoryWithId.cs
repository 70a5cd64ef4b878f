/*
 * Declares lookup of a T by string id, returned as Maybe<T>.
 */
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface IGetRepositoryWithId<T>
{
    Maybe<T> Get(string id);
}
