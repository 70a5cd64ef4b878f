// Stands in for Revit's Autodesk.Revit.DB.Family: a loaded family; its symbols are the document's FamilySymbols that name it.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        public Category FamilyCategory { get; set; }

        public FamilyPlacementType FamilyPlacementType { get; set; } = FamilyPlacementType.OneLevelBased;

        public StructuralMaterialType StructuralMaterialType { get; set; } = StructuralMaterialType.Undefined;

        public bool IsEditable { get; set; } = true;

        public bool IsInPlace { get; set; }

        /// <summary>Stand-in: the instance parameters the family file defines; each new instance gets its own copy of them.</summary>
        public List<Parameter> InstanceParameters { get; } = new List<Parameter>();

        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document?.Elements.OfType<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id) ?? Enumerable.Empty<ElementId>());
    }
}
