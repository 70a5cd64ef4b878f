// Stands in for Revit's Autodesk.Revit.DB.ViewPlan.
namespace Autodesk.Revit.DB
{
    public class ViewPlan : View
    {
        public override ViewType ViewType { get; set; } = ViewType.FloorPlan;

        /// <summary>The area scheme of an area plan; null for other plans.</summary>
        public AreaScheme AreaScheme { get; set; }

        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            ViewPlan view = new ViewPlan { GenLevel = document.GetElement(levelId) as Level };
            view.ChangeTypeId(viewFamilyTypeId);
            return document.AddElement(view);
        }
    }
}
