// Stands in for Revit's Autodesk.Revit.DB.BoundingBoxContainsPointFilter: passes elements whose bounding box holds the point.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxContainsPointFilter : ElementQuickFilter
    {
        private readonly XYZ _point;
        private readonly double _tolerance;

        public BoundingBoxContainsPointFilter(XYZ point) : this(point, 0.0, false) { }

        public BoundingBoxContainsPointFilter(XYZ point, double tolerance) : this(point, tolerance, false) { }

        public BoundingBoxContainsPointFilter(XYZ point, double tolerance, bool inverted) : base(inverted)
        {
            _point = point;
            _tolerance = tolerance;
        }

        protected override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null
                && _point.X >= box.Min.X - _tolerance && _point.X <= box.Max.X + _tolerance
                && _point.Y >= box.Min.Y - _tolerance && _point.Y <= box.Max.Y + _tolerance
                && _point.Z >= box.Min.Z - _tolerance && _point.Z <= box.Max.Z + _tolerance;
        }
    }
}
