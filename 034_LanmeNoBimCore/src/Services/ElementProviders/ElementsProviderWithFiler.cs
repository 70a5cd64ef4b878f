/*
 * Provides the elements another provider gives that pass the filter; the filter is reset first, so
 * stateful filters start afresh on every call.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    public class ElementsProviderWithFiler : IValueProvider<Document, List<Element>>
    {
        private readonly IValueProvider<Document, List<Element>> _provider;
        private readonly IFilter<Element> _filter;

        public ElementsProviderWithFiler(IValueProvider<Document, List<Element>> provider, IFilter<Element> filter)
        {
            _provider = provider;
            _filter = filter;
        }

        public List<Element> Provide(Document doc)
        {
            _filter.Reset();
            return _provider.Provide(doc).Where(_filter.Belongs).ToList();
        }
    }
}
