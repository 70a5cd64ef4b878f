// Stands in for Revit's Autodesk.Revit.DB.FamilyInstanceFilter: passes the family instances of one family symbol.
namespace Autodesk.Revit.DB
{
    public class FamilyInstanceFilter : ElementSlowFilter
    {
        private readonly ElementId _familySymbolId;

        public FamilyInstanceFilter(Document document, ElementId familySymbolId) : base(false) { _familySymbolId = familySymbolId; }

        protected override bool Passes(Element element) => element is FamilyInstance && element.GetTypeId() == _familySymbolId;
    }
}
