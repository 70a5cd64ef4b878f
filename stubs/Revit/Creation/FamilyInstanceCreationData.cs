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

        public FamilyInstanceCreationData(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            Curve = curve;
            Symbol = symbol;
            Level = level;
            StructuralType = structuralType;
        }

        internal XYZ Location { get; }

        internal Curve Curve { get; }

        internal Level Level { get; }

        internal FamilySymbol Symbol { get; }

        internal StructuralType StructuralType { get; }
    }
}
