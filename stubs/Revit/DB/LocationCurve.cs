// Stands in for Revit's Autodesk.Revit.DB.LocationCurve: an element's location line.
namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve) { Curve = curve; }

        public Curve Curve { get; set; }

        internal override Location Moved(XYZ translation) => new LocationCurve(Curve.CreateTransformed(Transform.CreateTranslation(translation)));

    }
}
