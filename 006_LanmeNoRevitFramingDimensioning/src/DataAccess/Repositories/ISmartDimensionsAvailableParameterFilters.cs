using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The parameter filters smart dimensions can use, per category, with those built so far.
    /// </summary>
    public interface ISmartDimensionsAvailableParameterFilters : IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>>
    {
        Dictionary<long, List<IFilterBy<Element, Parameter, object>>> CachedParametersByCategory { get; }
    }
}
