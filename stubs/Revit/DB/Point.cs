// Stands in for Revit's Autodesk.Revit.DB.Point: a point as a geometry object.
namespace Autodesk.Revit.DB
{
    public class Point : GeometryObject
    {
        private Point(XYZ coord)
        {
            Coord = coord;
        }

        public XYZ Coord { get; }

        public static Point Create(XYZ coord) => new Point(coord);

        /// <summary>The reference to the point, when geometry was computed with references (set by whoever computes it).</summary>
        public Reference Reference { get; set; }
    }
}
