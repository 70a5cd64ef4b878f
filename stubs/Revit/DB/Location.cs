// Stands in for Revit's Autodesk.Revit.DB.Location: where an element stands.
namespace Autodesk.Revit.DB
{
    public class Location
    {
        /// <summary>Stand-in only: a copy of the location moved by the vector.</summary>
        internal virtual Location Moved(XYZ translation) => this;

        /// <summary>Stand-in: settable; a location is writable unless a test says otherwise.</summary>
        public bool IsReadOnly { get; set; }

        public bool Move(XYZ translation)
        {
            if (this is LocationPoint lp) lp.Point = lp.Point + translation;
            else if (this is LocationCurve lc) lc.Curve = lc.Curve.CreateTransformed(Transform.CreateTranslation(translation));
            else return false;
            return true;
        }
    }
}
