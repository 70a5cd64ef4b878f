// Stands in for Revit's Autodesk.Revit.DB.MullionType: the type of a curtain grid mullion.
namespace Autodesk.Revit.DB
{
    public class MullionType : FamilySymbol
    {
    }
}
