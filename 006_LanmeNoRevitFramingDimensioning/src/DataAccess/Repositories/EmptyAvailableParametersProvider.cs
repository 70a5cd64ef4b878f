/*
 * Answers every category query with a new empty filter list, whatever categories are asked for,
 * and exposes an empty per-category dictionary.
 */
using LanmeNo.Common.Filtering.Interfaces;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Repositories.Interfaces;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class EmptyAvailableParametersProvider :
      ISmartDimensionsAvailableParameterFilters,
      IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>>
    {
        /// <summary>
        /// A fresh list is returned on each call, so a caller that adds to it does not change later
        /// results.
        /// </summary>
        public List<IFilterBy<Element, Parameter, object>> GetForCatagory(long categoryId) => new List<IFilterBy<Element, Parameter, object>>();

        public List<IFilterBy<Element, Parameter, object>> GetForCategories(
          IEnumerable<BuiltInCategory> categories)
        {
            return new List<IFilterBy<Element, Parameter, object>>();
        }

        /// <summary>
        /// Created once per instance; nothing in this class ever adds to it.
        /// </summary>
        public Dictionary<long, List<IFilterBy<Element, Parameter, object>>> CachedParametersByCategory { get; } = new Dictionary<long, List<IFilterBy<Element, Parameter, object>>>();
    }
}
