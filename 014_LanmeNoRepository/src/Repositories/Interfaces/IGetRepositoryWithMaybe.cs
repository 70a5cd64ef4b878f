/*
 * Adds a parameterless Get returning a list to id lookup.
 */
using System.Collections.Generic;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface IGetRepositoryWithMaybe<T> : IGetRepositoryWithId<T>
{
    List<T> Get();
}
