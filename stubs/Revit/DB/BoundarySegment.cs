// Stands in for Revit's Autodesk.Revit.DB.BoundarySegment: one curve of a room's boundary and the element that makes it.
namespace Autodesk.Revit.DB
{
    public class BoundarySegment
    {
        public BoundarySegment(Curve curve, ElementId elementId)
        {
            _curve = curve;
            ElementId = elementId;
        }

        private readonly Curve _curve;

        public ElementId ElementId { get; }

        public ElementId LinkElementId { get; set; } = ElementId.InvalidElementId;

        public Curve GetCurve() => _curve;
    }
}
