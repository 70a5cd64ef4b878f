/*
 * Describes the parameters that the elements of some categories have, in every document of the
 * container. The elements are collected with the filter made for the categories and kept when the
 * element filter lets them through; of the elements sharing a key, one stands for all. Their
 * instance, type and family parameters are described once each, by name. With no key provider,
 * every element stands for itself.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Services.Parameters
{
    public class ParamInfosByCategoriesProvider : IValueProvider<List<BuiltInCategory>, List<IParamInfo>>
    {
        private readonly DocumentContainer _docH;
        private readonly IValueProvider<List<BuiltInCategory>, ElementFilter> _collectorFilterProvider;
        private readonly IFilter<Element> _elementsFilter;
        private readonly IValueProvider<Element, string> _elementKeyProvider;
        private readonly bool _checkStorageType;

        public ParamInfosByCategoriesProvider(DocumentContainer docH,
            IValueProvider<List<BuiltInCategory>, ElementFilter> collectorFilterProvider,
            IFilter<Element> elementsFilter,
            IValueProvider<Element, string> elementKeyProvider = null,
            bool checkStorageType = false)
        {
            _docH = docH;
            _collectorFilterProvider = collectorFilterProvider;
            _elementsFilter = elementsFilter;
            _elementKeyProvider = elementKeyProvider;
            _checkStorageType = checkStorageType;
        }

        public List<IParamInfo> Provide(List<BuiltInCategory> categories)
        {
            var filter = _collectorFilterProvider.Provide(categories);
            var elements = _docH.AllDocumentsInfo
                .SelectMany(info => new FilteredElementCollector(info.Doc).WherePasses(filter).ToElements()
                    .Where(e => _elementsFilter.Belongs(e))
                    .Select(e => ElementAndDocInstance.Create(e, info)))
                .DistinctByExt(e => _elementKeyProvider != null ? _elementKeyProvider.Provide(e.E) : (object)e)
                .ToList();

            var infos = new ElementsParametersInfoProviderLazy(
                new ParamInfoProvider(_docH.Doc, new ParameterValueProviderFactory(), new ParameterValueEqaulityComparerFactory()),
                new ElementInstanceParametersProvider(),
                new ElementTypeParametersProvider(),
                new FamilyParametersProvider(),
                _checkStorageType);
            return infos.Provide(elements).DistinctByExt(i => i.Name).ToList();
        }
    }
}
