/*
 * Records, as wrapped elements, the elements a 3D export of a view meets, host and linked. Inside a
 * link the elements are paired with the document info of the link instance the export went through.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Services.ElementProviders.CustomExporterContext
{
    public class VisibleElementContext : IExportContext
    {
        private readonly DocumentContainer _docH;
        private readonly DocumentInfo _hostDocInfo;
        private DocumentInfo _currentDocInfo;
        private RevitLinkInstance _lastLinkInstance;

        /// <summary>Filled while the export runs, in the order the elements are met.</summary>
        public List<IBimElement> Elements { get; } = new List<IBimElement>();

        public VisibleElementContext(DocumentContainer docH)
        {
            _docH = docH;
            _hostDocInfo = docH.AllDocumentsInfo?.Find(x => x.LinkDocInst == null) ?? new DocumentInfo(docH.Doc, null);
            _currentDocInfo = _hostDocInfo;
        }

        public bool Start() => true;

        public void Finish()
        {
        }

        public bool IsCanceled() => false;

        public RenderNodeAction OnViewBegin(ViewNode node) => RenderNodeAction.Proceed;

        public void OnViewEnd(ElementId elementId)
        {
        }

        /// <summary>Records the element; a link instance is remembered so that the link it leads into is paired with it.</summary>
        public RenderNodeAction OnElementBegin(ElementId elementId)
        {
            Element e = _currentDocInfo.Doc.GetElement(elementId);
            if (e is RevitLinkInstance link) { _lastLinkInstance = link; }
            else if (e != null) { Elements.Add(ElementAndDocInstance.Create(e, _currentDocInfo)); }
            return RenderNodeAction.Proceed;
        }

        public void OnElementEnd(ElementId elementId)
        {
        }

        public RenderNodeAction OnLinkBegin(LinkNode node)
        {
            _currentDocInfo = _docH.AllDocumentsInfo?.Find(x => x.LinkDocInst != null && x.LinkDocInst.Id == _lastLinkInstance?.Id)
                ?? new DocumentInfo(node.GetDocument(), _lastLinkInstance);
            return RenderNodeAction.Proceed;
        }

        public void OnLinkEnd(LinkNode node)
        {
            _currentDocInfo = _hostDocInfo;
        }
    }
}
