// Stands in for Revit's Autodesk.Revit.DB.Structure.StructuralMaterialTypeFilter: passes family instances whose family has the given structural material type.
namespace Autodesk.Revit.DB.Structure
{
    public class StructuralMaterialTypeFilter : ElementQuickFilter
    {
        private readonly StructuralMaterialType _structuralMaterialType;

        public StructuralMaterialTypeFilter(StructuralMaterialType structuralMaterialType) : this(structuralMaterialType, false) { }

        public StructuralMaterialTypeFilter(StructuralMaterialType structuralMaterialType, bool inverted) : base(inverted) { _structuralMaterialType = structuralMaterialType; }

        protected override bool Passes(Element element) => element is FamilyInstance instance && instance.StructuralMaterialType == _structuralMaterialType;
    }
}
