// Stands in for Revit's Autodesk.Revit.DB.Structure.TrussType.
namespace Autodesk.Revit.DB.Structure
{
    public class TrussType : FamilySymbol
    {
    }
}
