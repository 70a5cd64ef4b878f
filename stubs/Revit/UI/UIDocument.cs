// Stands in for Revit's Autodesk.Revit.UI.UIDocument: the open document as the user sees it.
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        // One selection a document, as in Revit, whichever UIDocument is made for it.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Document, Autodesk.Revit.UI.Selection.Selection> _selections = new();

        public Autodesk.Revit.UI.Selection.Selection Selection => _selections.GetValue(Document, _ => new Autodesk.Revit.UI.Selection.Selection());

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        /// <summary>The stand-in's views are all graphical: the active view.</summary>
        public View ActiveGraphicalView => Document.ActiveView;

        private UIApplication _application;

        public UIApplication Application => _application ??= new UIApplication { ActiveUIDocument = this };

        /// <summary>The stand-in shows no windows: every view of the document with ActiveView counts as open.</summary>
        public IList<UIView> GetOpenUIViews() => Document.ActiveView == null ? new List<UIView>() : new List<UIView> { new UIView(Document.ActiveView.Id) };

        /// <summary>Nothing is drawn in the stand-in.</summary>
        public void RefreshActiveView() { }

        /// <summary>Nothing is shown in the stand-in.</summary>
        public void ShowElements(ElementSet elements) { }

        public void ShowElements(ICollection<ElementId> elementIds) { }

        public void ShowElements(ElementId elementId) { }

        public void ShowElements(Element element) { }

        /// <summary>No user places anything in the stand-in: the request is dropped.</summary>
        public void PostRequestForElementTypePlacement(ElementType elementType) { }
    }
}
