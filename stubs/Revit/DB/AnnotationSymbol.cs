// Stands in for Revit's Autodesk.Revit.DB.AnnotationSymbol.
namespace Autodesk.Revit.DB
{
    public class AnnotationSymbol : FamilyInstance
    {
    }
}
