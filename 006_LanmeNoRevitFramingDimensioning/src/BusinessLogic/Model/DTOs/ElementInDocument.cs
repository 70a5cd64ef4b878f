/*
 * Ties a numeric element id to a string document id; DimensionGroup fills DocumentId with null
 * when it builds these from plain ids.
 */
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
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
            this.ElementId = elementId;
            this.DocumentId = documentId;
        }
    }
}
