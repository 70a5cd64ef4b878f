// Stands in for Revit's Autodesk.Revit.DB.MaterialFunctionAssignment.
namespace Autodesk.Revit.DB
{
    public enum MaterialFunctionAssignment { None, Structure, Substrate, Insulation, Finish1, Finish2, Membrane, StructuralDeck }
}
