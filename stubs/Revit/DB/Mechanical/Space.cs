// Stands in for Revit's Autodesk.Revit.DB.Mechanical.Space. Whether a point is inside is answered from the space's bounding box (as set).
namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
        public Zone Zone { get; set; }

        /// <summary>Stand-in: the room the space lies in, as set.</summary>
        public Autodesk.Revit.DB.Architecture.Room Room { get; set; }

        public GeometryElement ClosedShell { get; set; }

        public bool IsPointInSpace(XYZ point) => new BoundingBoxContainsPointFilter(point).PassesFilter(this);
    }
}
