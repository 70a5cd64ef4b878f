// Stands in for Revit's Autodesk.Revit.DB.ReferencePoint: a placed point.
namespace Autodesk.Revit.DB
{
    public class ReferencePoint : Element
    {
        public XYZ Position { get; set; }

        /// <summary>Stand-in only: the hub the point belongs to.</summary>
        public ElementId HubId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetHubId() => HubId;
    }
}
