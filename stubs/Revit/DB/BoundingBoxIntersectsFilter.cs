// Stands in for Revit's Autodesk.Revit.DB.BoundingBoxIntersectsFilter: passes elements whose bounding box (as set) meets the outline.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxIntersectsFilter : ElementQuickFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;

        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0.0, false) { }

        public BoundingBoxIntersectsFilter(Outline outline, bool inverted) : this(outline, 0.0, inverted) { }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance) : this(outline, tolerance, false) { }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted) : base(inverted)
        {
            _outline = outline;
            _tolerance = tolerance;
        }

        protected override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null
                && box.Min.X <= _outline.MaximumPoint.X + _tolerance && box.Max.X >= _outline.MinimumPoint.X - _tolerance
                && box.Min.Y <= _outline.MaximumPoint.Y + _tolerance && box.Max.Y >= _outline.MinimumPoint.Y - _tolerance
                && box.Min.Z <= _outline.MaximumPoint.Z + _tolerance && box.Max.Z >= _outline.MinimumPoint.Z - _tolerance;
        }
    }
}
