// Stands in for Revit's Autodesk.Revit.DB.ElementIntersectsSolidFilter. With no geometry kernel, an element intersects the solid when its bounding box (as set) overlaps the solid's.
namespace Autodesk.Revit.DB
{
    public class ElementIntersectsSolidFilter : ElementSlowFilter
    {
        private readonly Solid _solid;

        public ElementIntersectsSolidFilter(Solid solid) : this(solid, false) { }

        public ElementIntersectsSolidFilter(Solid solid, bool inverted) : base(inverted) { _solid = solid; }

        public Solid GetSolid() => _solid;

        protected override bool Passes(Element element)
        {
            BoundingBoxXYZ box = _solid.GetBoundingBox();
            return box?.Min != null && new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max)).PassesFilter(element);
        }
    }
}
