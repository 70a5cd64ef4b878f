// Stands in for Revit's Autodesk.Revit.Creation.FamilyInstanceCreationData: where and of which symbol a new family instance is made.
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public class FamilyInstanceCreationData
    {
        public FamilyInstanceCreationData(XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            Location = location;
            Symbol = symbol;
            StructuralType = structuralType;
        }

        internal XYZ Location { get; }

        internal FamilySymbol Symbol { get; }

        internal StructuralType StructuralType { get; }
    }
}
