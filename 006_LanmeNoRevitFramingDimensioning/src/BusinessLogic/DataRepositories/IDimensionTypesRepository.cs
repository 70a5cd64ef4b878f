using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    /// <summary>
    /// The element types of a document (dimension or tag types) offered as display models.
    /// </summary>
    public interface IDimensionTypesRepository : IGetRepositoryWithMaybe<DisplayModel>
    {
    }
}
