/*
 * Provides the elements each document's collector passes through the filter made for the given
 * categories, paired with the document info. With a view, the host document's elements are those
 * of the view; linked documents are read whole, and only when links are included.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    public class ElementsProviderByCategories : IIBimElementsByCategoriesProvider
    {
        private readonly List<DocumentInfo> _docs;
        private readonly ElementId _viewId;
        private readonly IValueProvider<List<BuiltInCategory>, ElementFilter> _filterProvider;
        private readonly bool _includeLinks;

        public ElementsProviderByCategories(List<DocumentInfo> docs, IValueProvider<List<BuiltInCategory>, ElementFilter> filterProvider)
            : this(docs, null, filterProvider, true)
        {
        }

        public ElementsProviderByCategories(List<DocumentInfo> docs, ElementId viewId,
            IValueProvider<List<BuiltInCategory>, ElementFilter> filterProvider, bool includeLinks)
        {
            _docs = docs;
            _viewId = viewId;
            _filterProvider = filterProvider;
            _includeLinks = includeLinks;
        }

        public IEnumerable<IBimElement> Provide(List<BuiltInCategory> categories)
        {
            ElementFilter filter = _filterProvider.Provide(categories);
            foreach (DocumentInfo docInfo in _docs.Where(d => d.Doc != null && (_includeLinks || d.LinkDocInst == null)))
            {
                var collector = _viewId != null && docInfo.LinkDocInst == null
                    ? new FilteredElementCollector(docInfo.Doc, _viewId)
                    : new FilteredElementCollector(docInfo.Doc);
                foreach (Element e in collector.WherePasses(filter))
                {
                    yield return ElementAndDocInstance.Create(e, docInfo);
                }
            }
        }
    }
}
