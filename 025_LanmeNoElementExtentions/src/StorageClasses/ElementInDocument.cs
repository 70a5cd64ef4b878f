namespace LanmeNo.ElementExtentions.StorageClasses
{
    public class ElementInDocument 
    {
        public long ElementId;
        public string DocumentId;

        public ElementInDocument()
        {

        }

        public ElementInDocument(long elementId, string documentId)
        {
            ElementId = elementId;
            DocumentId = documentId;
        }
    }
}
