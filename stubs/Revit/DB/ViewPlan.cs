// Stands in for Revit's Autodesk.Revit.DB.ViewPlan.
namespace Autodesk.Revit.DB
{
    public class ViewPlan : View
    {
        public override ViewType ViewType { get; set; } = ViewType.FloorPlan;
    }
}
