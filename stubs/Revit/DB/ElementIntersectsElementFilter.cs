// Stands in for Revit's Autodesk.Revit.DB.ElementIntersectsElementFilter. With no geometry kernel, two elements intersect when their bounding boxes (as set) overlap.
namespace Autodesk.Revit.DB
{
    public class ElementIntersectsElementFilter : ElementSlowFilter
    {
        private readonly Element _element;

        public ElementIntersectsElementFilter(Element element) : this(element, false) { }

        public ElementIntersectsElementFilter(Element element, bool inverted) : base(inverted) { _element = element; }

        public ElementId GetElement() => _element.Id;

        protected override bool Passes(Element element)
        {
            BoundingBoxXYZ box = _element.get_BoundingBox(null);
            return box != null && element.Id != _element.Id
                && new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max)).PassesFilter(element);
        }
    }
}
