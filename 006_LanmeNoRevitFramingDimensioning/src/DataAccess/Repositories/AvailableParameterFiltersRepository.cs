/*
 * Serves element filters by id or by category, always placing three fixed filters ahead of those
 * the parameter provider supplies: an empty filter, then a family filter, then a type filter. The
 * fixed list is built once in the constructor against the given document, and every later call
 * shares it. Lookups by id check the fixed list first and then scan every list the provider has
 * cached, so when an id appears in both, the fixed filter is returned.
 */
using LanmeNo.BimCore.Filtering.FiltersBy;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class AvailableParameterFiltersRepository : IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>>
    {
        private readonly ISmartDimensionsAvailableParameterFilters _parametersProvider;
        private readonly Document _doc;
        public List<IFilterBy<Element, Parameter, object>> BuiltInFilters { get; } = new List<IFilterBy<Element, Parameter, object>>();

        public AvailableParameterFiltersRepository(ISmartDimensionsAvailableParameterFilters parametersProvider, Document doc)
        {
            _doc = doc;
            _parametersProvider = parametersProvider;
            InitBuiltin();
        }

        /// <summary>
        /// The order of the Add calls is the order callers see: empty first, then family, then
        /// type, then any category filters appended after them.
        /// </summary>
        private void InitBuiltin()
        {
            var family = ElementFilterByFactory.GetBuiltinParameterFilter(BuiltInParameter.ELEM_FAMILY_PARAM, _doc, StorageType.String);
            // Each of the two builtin parameter filters is given its own value provider once it
            // has been created by the factory.
            family.ValueProvider = new FamilyNameProvider();

            var type = ElementFilterByFactory.GetBuiltinParameterFilter(BuiltInParameter.ELEM_TYPE_PARAM, _doc, StorageType.String);
            type.ValueProvider = new TypeNameProvider();


            BuiltInFilters.Add(new EmptyFilterBy<Element, Parameter>());
            BuiltInFilters.Add(family);
            BuiltInFilters.Add(type);
        }

        public Maybe<IFilterBy<Element, Parameter, object>> Get(string id)
        {
            // List.Find returns null when nothing matches, which sends the search on to the
            // provider's cache.
            var builtin = BuiltInFilters.Find(x => x.Guid == id);

            if (builtin != null)
                return Maybe<IFilterBy<Element, Parameter, object>>.Some(builtin);

            // Only categories already in the provider's cache are searched, so a filter for a
            // category that is not cached yields None.
            foreach (var kv in _parametersProvider.CachedParametersByCategory)
            {
                var p = kv.Value.Find(x => x.Guid == id);
                if (p != null)
                    return Maybe<IFilterBy<Element, Parameter, object>>.Some(p);
            }
            return Maybe<IFilterBy<Element, Parameter, object>>.None();
        }

        public List<IFilterBy<Element, Parameter, object>> GetForCatagory(long categoryId)
        {

            // A null from the provider is treated as an empty list, so the result always holds at
            // least the three fixed filters, in a new list on each call.
            var available = _parametersProvider.GetForCatagory(categoryId) ?? new List<IFilterBy<Element, Parameter, object>>();
            return BuiltInFilters.Concat(available).ToList();
        }

        public List<IFilterBy<Element, Parameter, object>> GetForCategories(IEnumerable<BuiltInCategory> categories) 
        {
            var available = _parametersProvider.GetForCategories(categories) ?? new List<IFilterBy<Element, Parameter, object>>();
            return BuiltInFilters.Concat(available).ToList();
        }

        /// <summary>
        /// Returns the provider's cache map, the same one that Get scans by id.
        /// </summary>
        public Dictionary<long, List<IFilterBy<Element, Parameter, object>>> GetCachedParametersByCategory()
        {
            return _parametersProvider.CachedParametersByCategory;
        }
    }
}
