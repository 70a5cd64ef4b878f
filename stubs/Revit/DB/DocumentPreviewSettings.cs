// Stands in for Revit's Autodesk.Revit.DB.DocumentPreviewSettings: which view gives the document's preview (any view of the document will do).
namespace Autodesk.Revit.DB
{
    public class DocumentPreviewSettings
    {
        private readonly Document _document;

        internal DocumentPreviewSettings(Document document) { _document = document; }

        public ElementId PreviewViewId { get; set; } = ElementId.InvalidElementId;

        public bool IsViewIdValidForPreview(ElementId viewId) => _document.GetElement(viewId) is View;
    }
}
