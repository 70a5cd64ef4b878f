/*
 * Collects the elements a view draws by acting as a 2D export context whose callbacks record each
 * element node as the export walks the view. Link nodes switch CurrentDocument to the linked
 * document between OnLinkBegin and OnLinkEnd, so element ids met in that span resolve against the
 * linked document. In 2D traversal, only elements inside accepted links are added to Elements,
 * while ElementIds gets every id seen. The 3D element callback records everything. Instance and
 * face nodes are skipped, so geometry below element level is never walked.
 */
using Autodesk.Revit.DB;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace LanmeNo.Revit.FramingDimensioning.Common.Selectors
{
    class VisibleElementContext : IExportContext2D
    {
        public Document ParentDocument;
        public Document CurrentDocument;
        /// <summary>
        /// Starts with the host and gains one entry per accepted link node with no duplicate check,
        /// so a document linked twice appears twice.
        /// </summary>
        public List<Document> Documents;
        public List<Element> Elements;
        /// <summary>
        /// Holds ids from every visited document, host and linked mixed, so an id alone does not
        /// tell which document it came from.
        /// </summary>
        public List<ElementId> ElementIds;

        /// <summary>
        /// True only between OnLinkBegin and OnLinkEnd of an accepted link; it decides whether 2D
        /// element nodes are kept.
        /// </summary>
        private bool _isLinkedDocument;

        private List<string> _linkedDocPaths;

        internal VisibleElementContext(Autodesk.Revit.DB.Document doc, List<string> linkedDocPaths = null)
        {
            _linkedDocPaths = linkedDocPaths;
            ParentDocument = doc;
            CurrentDocument = doc;
            Documents = new List<Document> { doc };
            Elements = new List<Element>();
            ElementIds = new List<ElementId>();
        }

        public bool Start()
        {
            return true;
        }

        public void Finish()
        {

        }

        public bool IsCanceled()
        {
            return false;
        }

        public RenderNodeAction OnViewBegin(ViewNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public RenderNodeAction OnInstanceBegin(InstanceNode node)
        {
            return RenderNodeAction.Skip;
        }

        public void OnInstanceEnd(InstanceNode node)
        {

        }

        public RenderNodeAction OnLinkBegin(LinkNode node)
        {
            var linked = node.GetDocument();

            // A null or empty path list accepts every link. Otherwise a link whose PathName is not
            // listed is skipped, and its elements are never visited.
            if (this._linkedDocPaths?.Count() > 0)
            {
                if (!this._linkedDocPaths.Contains(linked.PathName))
                    return RenderNodeAction.Skip;
            }

            Documents.Add(linked);
            CurrentDocument = linked;
            _isLinkedDocument = true;

            return RenderNodeAction.Proceed;
        }

        public void OnLinkEnd(LinkNode node)
        {
            CurrentDocument = ParentDocument;
            _isLinkedDocument = false;
        }

        public RenderNodeAction OnFaceBegin(FaceNode node)
        {
            return RenderNodeAction.Skip;
        }

        public void OnFaceEnd(FaceNode node)
        {

        }

        public void OnRPC(RPCNode node)
        {

        }

        public void OnLight(LightNode node)
        {

        }

        public void OnMaterial(MaterialNode node)
        {

        }

        public void OnPolymesh(PolymeshTopology node)
        {

        }

        public RenderNodeAction OnElementBegin2D(ElementNode node)
        {
            ElementIds.Add(node.ElementId);
            var element = CurrentDocument.GetElement(node.ElementId);

            // Link instances must proceed so the export descends into the linked model and raises
            // OnLinkBegin; host elements are skipped without being added to Elements.
            if (element is RevitLinkInstance)
                return RenderNodeAction.Proceed;

            if (_isLinkedDocument)
            {
                Elements.Add(element);
            }
            else
            {
                return RenderNodeAction.Skip;
            }

            return RenderNodeAction.Proceed;
        }
        public void OnElementEnd2D(ElementNode node)
        {

        }

        public RenderNodeAction OnFaceEdge2D(FaceEdgeNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public RenderNodeAction OnFaceSilhouette2D(FaceSilhouetteNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public RenderNodeAction OnCurve(CurveNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public RenderNodeAction OnPolyline(PolylineNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public void OnLineSegment(LineSegment segment)
        {

        }

        public void OnPolylineSegments(PolylineSegments segments)
        {

        }

        public void OnText(TextNode node)
        {

        }

        public void OnViewEnd(ElementId elementId)
        {

        }

        /// <summary>
        /// 3D traversal records every element of the current document, host or linked, without the
        /// link-only rule used in OnElementBegin2D.
        /// </summary>
        public RenderNodeAction OnElementBegin(ElementId elementId)
        {
            this.ElementIds.Add(elementId);
            Element e = CurrentDocument.GetElement(elementId);
            Elements.Add(e);
            return RenderNodeAction.Proceed;
        }

        public void OnElementEnd(ElementId elementId)
        {

        }
    }
}
