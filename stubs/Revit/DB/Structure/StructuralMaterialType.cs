// Stands in for Revit's Autodesk.Revit.DB.Structure.StructuralMaterialType.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralMaterialType { Undefined, Steel, Concrete, Wood, Other, PrecastConcrete, Generic, Aluminum }
}
