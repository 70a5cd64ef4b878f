// Stands in for Revit's Autodesk.Revit.DB.ViewDrafting.
namespace Autodesk.Revit.DB
{
    public class ViewDrafting : View
    {
        public override ViewType ViewType { get; set; } = ViewType.DraftingView;

        /// <summary>
        /// Unlike Revit, this stub never checks the type's view family.
        /// </summary>
        public static ViewDrafting Create(Document document, ElementId viewFamilyTypeId)
        {
            ViewDrafting view = new ViewDrafting();
            view.ChangeTypeId(viewFamilyTypeId);
            return document.AddElement(view);
        }
    }
}
