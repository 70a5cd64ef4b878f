// Stands in for Revit's Autodesk.Revit.DB.MultiReferenceAnnotationType.
namespace Autodesk.Revit.DB
{
    public class MultiReferenceAnnotationType : ElementType
    {
    }
}
