// Stands in for Revit's Autodesk.Revit.DB.ViewFamilyType: the type of a view.
namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily { get; set; } = ViewFamily.Invalid;
    }
}
