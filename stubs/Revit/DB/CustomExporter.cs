// Stands in for Revit's Autodesk.Revit.DB.CustomExporter: walks a view and calls the context back.
// The stand-in has no renderer: it meets the view's elements that have a category, are not types or
// views and are not hidden in the view, in document order, and goes into each link instance's document
// (one level) when the context proceeds. The geometry options are kept but change nothing.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CustomExporter
    {
        private readonly Document _document;
        private readonly IExportContext _context;

        public CustomExporter(Document document, IExportContext context)
        {
            _document = document;
            _context = context;
        }

        public bool IncludeGeometricObjects { get; set; }

        public bool Export2DGeometricObjectsIncludingPatternLines { get; set; }

        public bool Export2DIncludingAnnotationObjects { get; set; }

        public void Export(View view)
        {
            if (!_context.Start()) return;
            if (_context.OnViewBegin(new ViewNode(view.Id)) == RenderNodeAction.Proceed)
                Walk(_document, view, true);
            _context.OnViewEnd(view.Id);
            _context.Finish();
        }

        /// <summary>Exports each view whose id is given, in turn.</summary>
        public void Export(System.Collections.Generic.IList<ElementId> viewIds)
        {
            foreach (ElementId id in viewIds)
            {
                if (_document.GetElement(id) is View view) Export(view);
            }
        }

        private void Walk(Document document, View view, bool intoLinks)
        {
            foreach (Element e in new FilteredElementCollector(document, view.Id).ToList())
            {
                if (_context.IsCanceled()) return;
                if (e.Category == null || e is ElementType || e is View || e.IsHidden(view)) continue;
                if (Begin(e.Id) == RenderNodeAction.Proceed && intoLinks && e is RevitLinkInstance link && link.GetLinkDocument() != null)
                {
                    LinkNode node = new LinkNode(link.GetLinkDocument());
                    if (_context.OnLinkBegin(node) == RenderNodeAction.Proceed) Walk(link.GetLinkDocument(), view, false);
                    _context.OnLinkEnd(node);
                }
                End(e.Id);
            }
        }

        private RenderNodeAction Begin(ElementId id) =>
            _context is IExportContext2D c2 ? c2.OnElementBegin2D(new ElementNode(id)) : _context.OnElementBegin(id);

        private void End(ElementId id)
        {
            if (_context is IExportContext2D c2) c2.OnElementEnd2D(new ElementNode(id));
            else _context.OnElementEnd(id);
        }
    }
}
