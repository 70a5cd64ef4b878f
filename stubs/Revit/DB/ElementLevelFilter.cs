// Stands in for Revit's Autodesk.Revit.DB.ElementLevelFilter: passes elements whose level is the given one.
namespace Autodesk.Revit.DB
{
    public class ElementLevelFilter : ElementQuickFilter
    {
        private readonly ElementId _levelId;

        public ElementLevelFilter(ElementId levelId) : this(levelId, false) { }

        public ElementLevelFilter(ElementId levelId, bool inverted) : base(inverted) { _levelId = levelId; }

        protected override bool Passes(Element element) => element.LevelId == _levelId;
    }
}
