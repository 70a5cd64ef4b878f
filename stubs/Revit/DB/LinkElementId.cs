// Stands in for Revit's Autodesk.Revit.DB.LinkElementId: an element id, in the host document or in a link.
namespace Autodesk.Revit.DB
{
    public class LinkElementId
    {
        public LinkElementId(ElementId hostElementId)
        {
            HostElementId = hostElementId;
        }

        public LinkElementId(ElementId linkInstanceId, ElementId linkedElementId)
        {
            LinkInstanceId = linkInstanceId;
            LinkedElementId = linkedElementId;
        }

        public ElementId HostElementId { get; } = ElementId.InvalidElementId;

        public ElementId LinkInstanceId { get; } = ElementId.InvalidElementId;

        public ElementId LinkedElementId { get; } = ElementId.InvalidElementId;
    }
}
