// Stands in for Revit's Autodesk.Revit.DB.BoundingBoxIsInsideFilter: passes elements whose bounding box (as set) lies inside the outline.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxIsInsideFilter : ElementQuickFilter
    {
        private readonly Outline _outline;

        public BoundingBoxIsInsideFilter(Outline outline) : this(outline, false) { }

        public BoundingBoxIsInsideFilter(Outline outline, bool inverted) : base(inverted) { _outline = outline; }

        protected override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null
                && box.Min.X >= _outline.MinimumPoint.X && box.Max.X <= _outline.MaximumPoint.X
                && box.Min.Y >= _outline.MinimumPoint.Y && box.Max.Y <= _outline.MaximumPoint.Y
                && box.Min.Z >= _outline.MinimumPoint.Z && box.Max.Z <= _outline.MaximumPoint.Z;
        }
    }
}
