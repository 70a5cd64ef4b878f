// Stands in for Revit's Autodesk.Revit.DB.AnnotationSymbolType.
namespace Autodesk.Revit.DB
{
    public class AnnotationSymbolType : FamilySymbol
    {
    }
}
