// Stands in for Revit's Autodesk.Revit.DB.LocationPoint: an element's insertion point and rotation about Z.
namespace Autodesk.Revit.DB
{
    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point, double rotation = 0.0)
        {
            Point = point;
            Rotation = rotation;
        }

        public XYZ Point { get; set; }

        public double Rotation { get; set; }

        internal override Location Moved(XYZ translation) => new LocationPoint(Point + translation, Rotation);
    }
}
