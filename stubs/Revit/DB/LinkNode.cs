// Stands in for Revit's Autodesk.Revit.DB.LinkNode: a linked model an export goes into.
namespace Autodesk.Revit.DB
{
    public class LinkNode
    {
        private readonly Document _document;

        public LinkNode(Document document) { _document = document; }

        public Document GetDocument() => _document;
    }
}
