// Stands in for Revit's Autodesk.Revit.DB.BoundingBoxIntersectsFilter: passes elements whose bounding box (as set) meets the outline.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxIntersectsFilter : ElementQuickFilter
    {
        private readonly Outline _outline;

        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0.0, false) { }

        public BoundingBoxIntersectsFilter(Outline outline, bool inverted) : this(outline, 0.0, inverted) { }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance) : this(outline, tolerance, false) { }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted) : base(inverted)
        {
            _outline = outline;
            Tolerance = tolerance;
        }

        /// <summary>How far outside the outline a box may lie and still pass.</summary>
        public double Tolerance { get; set; }

        protected override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null
                && box.Min.X <= _outline.MaximumPoint.X + Tolerance && box.Max.X >= _outline.MinimumPoint.X - Tolerance
                && box.Min.Y <= _outline.MaximumPoint.Y + Tolerance && box.Max.Y >= _outline.MinimumPoint.Y - Tolerance
                && box.Min.Z <= _outline.MaximumPoint.Z + Tolerance && box.Max.Z >= _outline.MinimumPoint.Z - Tolerance;
        }
    }
}
