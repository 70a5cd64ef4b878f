// Stands in for Revit's Autodesk.Revit.DB.ViewSection.
namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        public override ViewType ViewType { get; set; } = ViewType.Section;
    }
}
