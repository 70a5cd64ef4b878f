/*
 * Combines lookup by id and by category with a parameterless Get returning a list.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface IGetRepositoryWithCategoryAndId<T> : IGetRepositoryWithId<T>, IRepositoryGetForCategory<T>
{
    List<T> Get();
}
