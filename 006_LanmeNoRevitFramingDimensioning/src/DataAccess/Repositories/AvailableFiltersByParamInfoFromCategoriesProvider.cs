/*
 * Turns a list of built-in categories into the parameter filters available for them, in two steps.
 * It first gathers parameter info for elements in those categories, using the injected collector
 * filter and element filter, and then builds filters from that info. Both helper providers are
 * created anew on each call, so nothing is cached between calls.
 */
using LanmeNo.BimCore.Filtering;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.ElementIdProviders;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class AvailableFiltersByParamInfoFromCategoriesProvider : IValueProvider<List<BuiltInCategory>, List<IFilterBy<Element, Parameter, object>>>
    {
        private readonly DocumentContainer _docH;
        private readonly IValueProvider<List<BuiltInCategory>, ElementFilter> _collectorFilterProvider;
        private readonly IFilter<Element> _multiElementsFilter;

        public AvailableFiltersByParamInfoFromCategoriesProvider(
            DocumentContainer docH,
            IValueProvider<List<BuiltInCategory>, ElementFilter> collectorFilterProvider,
            IFilter<Element> multiElementsFilter)
        {
            _docH = docH;
            _collectorFilterProvider = collectorFilterProvider;
            _multiElementsFilter = multiElementsFilter;
        }

        public List<IFilterBy<Element, Parameter, object>> Provide(List<BuiltInCategory> categories)
        {
            // Any exception in either step is swallowed and the caller gets an empty list, so an
            // empty result can mean either that there are no parameters or that a step failed.
            try
            {
                var paramInfos = new ParamInfosByCategoriesProvider(_docH, _collectorFilterProvider,
                    _multiElementsFilter, new CategoryFamilyFromElementTypeProvider(), true).Provide(categories);
                return new AvailableFiltersByParamInfoProvider(_docH).Provide(paramInfos).ToList();
            }
            catch
            {
                // ignored
            }

            return new List<IFilterBy<Element, Parameter, object>>();
        }
    }
}
