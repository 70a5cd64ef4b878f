using System.Collections.Generic;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    /// <summary>
    /// A store of items that can be listed, looked up by id, saved and deleted.
    /// </summary>
    public interface IRepository<T> : IGetRepositoryWithMaybe<T>, ISaveRepository<T>
    {
        void Delete(object id);
    }
}
