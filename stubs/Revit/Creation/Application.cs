// Stands in for Revit's Autodesk.Revit.Creation.Application (Application.Create): makes objects that belong to no document.
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public CategorySet NewCategorySet() => new CategorySet();

        public Options NewGeometryOptions() => new Options();

    

        public CurveArray NewCurveArray() => new CurveArray();

        /// <summary>Creation data for a curve-driven instance (a beam, a brace) on the level.</summary>
        public FamilyInstanceCreationData NewFamilyInstanceCreationData(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            new FamilyInstanceCreationData(curve, symbol, level, structuralType);

        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);

        public TypeBinding NewTypeBinding(CategorySet categorySet) => new TypeBinding(categorySet);
    }
}
