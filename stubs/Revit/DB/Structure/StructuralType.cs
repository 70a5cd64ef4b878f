// Stands in for Revit's Autodesk.Revit.DB.Structure.StructuralType.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }
}
