// Stands in for Revit's Autodesk.Revit.DB.Reference: points at an element (and, where given, a geometry object of it).
namespace Autodesk.Revit.DB
{
    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = element?.Id ?? ElementId.InvalidElementId;
        }

        public ElementId ElementId { get; internal set; }

        public ElementId LinkedElementId { get; set; } = ElementId.InvalidElementId;

        public XYZ GlobalPoint { get; set; }

        public string ConvertToStableRepresentation(Document document) => document?.GetElement(ElementId)?.UniqueId ?? string.Empty;

        public static Reference ParseFromStableRepresentation(Document document, string representation)
        {
            Element element = document.GetElement(representation);
            return element == null ? null : new Reference(element);
        }

        /// <summary>Stand-in only: the geometry object the reference names.</summary>
        public GeometryObject GeometryObject { get; set; }

        /// <summary>A reference to the same element seen through a link instance.</summary>
        public Reference CreateLinkReference(RevitLinkInstance linkInstance) =>
            new Reference(linkInstance) { LinkedElementId = ElementId, GeometryObject = GeometryObject, GlobalPoint = GlobalPoint };
    }
}
