// Stands in for Revit's Autodesk.Revit.DB.ElementOwnerViewFilter: passes the elements drawn in (owned by) the given view.
namespace Autodesk.Revit.DB
{
    public class ElementOwnerViewFilter : ElementQuickFilter
    {
        private readonly ElementId _viewId;

        public ElementOwnerViewFilter(ElementId viewId) : this(viewId, false) { }

        public ElementOwnerViewFilter(ElementId viewId, bool inverted) : base(inverted) { _viewId = viewId; }

        protected override bool Passes(Element element) => element.OwnerViewId == _viewId;
    }
}
