// Stands in for Revit's Autodesk.Revit.DB.ElementStructuralTypeFilter: passes family instances of the structural type.
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class ElementStructuralTypeFilter : ElementQuickFilter
    {
        private readonly StructuralType _structuralType;

        public ElementStructuralTypeFilter(StructuralType structuralType) : this(structuralType, false) { }

        public ElementStructuralTypeFilter(StructuralType structuralType, bool inverted) : base(inverted) { _structuralType = structuralType; }

        protected override bool Passes(Element element) => element is FamilyInstance f && f.StructuralType == _structuralType;
    }
}
