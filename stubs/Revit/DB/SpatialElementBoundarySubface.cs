// Stands in for Revit's Autodesk.Revit.DB.SpatialElementBoundarySubface: the part of a room's or space's face
// that an element bounds, with that element and its face.
namespace Autodesk.Revit.DB
{
    public class SpatialElementBoundarySubface
    {
        public SpatialElementBoundarySubface(LinkElementId spatialBoundaryElement, Face boundingElementFace)
        {
            SpatialBoundaryElement = spatialBoundaryElement;
            _boundingElementFace = boundingElementFace;
        }

        private readonly Face _boundingElementFace;

        public LinkElementId SpatialBoundaryElement { get; }

        public Face GetBoundingElementFace() => _boundingElementFace;
    }
}
