/*
 * Gathers connection candidates from the main document, its linked documents, or both, as the
 * connection settings choose. One bounding-box searcher is built per document and paired with the
 * transform that places that document in the main model. Their results are concatenated, linked
 * documents first, and the selector receives each pair's transform.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Searching.ElementSearchers
{
    public class ElementSearcherWithLinkedDocs : IElementSearcher
    {
        private readonly Document _mainDoc;
        private readonly ConnTypeSettings _connectionSettings;
        private readonly ElementHost _host;

        public ElementSearcherWithLinkedDocs(ElementHost host, Document document, ConnTypeSettings connectionSettings)
        {
            _mainDoc = document;
            _connectionSettings = connectionSettings;
            _host = host;
        }

        /// <summary>
        /// When the settings include neither the current document nor linked ones, no searcher is
        /// built and the result is empty.
        /// </summary>
        public IEnumerable<T> GetIntersectingElements<T>(Func<Element, Transform, T> selector)
        {
            var documentSearchers = new List<DocumentSearcher>();

            if (_connectionSettings.SearchConnectedElementInDocument.IncludesLinkedDocuments())
            {
                var linkedInstances = _mainDoc.GetLinkedDocumentsInstances().WhereNotNullCastExt<RevitLinkInstance>();

                // Each link transform serves twice. The inner searcher inverts it to map the host
                // outline into link space, and it is later handed to the selector so callers can
                // map results back.
                documentSearchers.AddRange(linkedInstances.Select(li => new DocumentSearcher(li.GetTransform(), new ElementByBoundingBoxSearcher(_host, li.GetLinkDocument(), _connectionSettings, li.GetTransform(), _mainDoc))));
            }

            if (_connectionSettings.SearchConnectedElementInDocument.IncludesCurrentDocument())
            {
                documentSearchers.Add(new DocumentSearcher(Transform.Identity, new ElementByBoundingBoxSearcher(_host, _mainDoc, _connectionSettings, Transform.Identity, _mainDoc)));
            }

            var result = new List<T>();

            foreach (var searcher in documentSearchers)
                result.AddRange(searcher.Searcher.GetIntersectingElements((e, t) => selector(e, searcher.Transform)));

            return result;
        }


        /// <summary>
        /// Pairs a bounding-box searcher with the transform from its document to the main model.
        /// </summary>
        public class DocumentSearcher
        {
            public Transform Transform { get; }
            public ElementByBoundingBoxSearcher Searcher { get; }

            public DocumentSearcher(Transform transform, ElementByBoundingBoxSearcher searcher)
            {
                Transform = transform;
                Searcher = searcher;
            }
        }
    }
}
