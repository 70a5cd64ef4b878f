// Stands in for Revit's Autodesk.Revit.DB.Viewport.
namespace Autodesk.Revit.DB
{
    public class Viewport : Element
    {
        public ElementId SheetId { get; private set; } = ElementId.InvalidElementId;

        public ElementId ViewId { get; private set; } = ElementId.InvalidElementId;

        public XYZ Center { get; set; }

        /// <summary>A view goes on one sheet only; a sheet holds no sheet.</summary>
        public static bool CanAddViewToSheet(Document document, ElementId viewSheetId, ElementId viewId) =>
            document.GetElement(viewSheetId) is ViewSheet && document.GetElement(viewId) is View view && !(view is ViewSheet)
            && !System.Linq.Enumerable.Any(System.Linq.Enumerable.OfType<Viewport>(document.Elements), v => v.ViewId == viewId);

        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            if (!CanAddViewToSheet(document, viewSheetId, viewId)) throw new Autodesk.Revit.Exceptions.ArgumentException("The view cannot be placed on the sheet.");
            ((ViewSheet)document.GetElement(viewSheetId)).PlaceView((View)document.GetElement(viewId));
            return document.AddElement(new Viewport { SheetId = viewSheetId, ViewId = viewId, Center = point, OwnerViewId = viewSheetId });
        }

    

        /// <summary>Stand-in only: the viewport's box on the sheet, as set (nothing is laid out).</summary>
        public Outline BoxOutline { get; set; }

        public XYZ GetBoxCenter() => Center ?? XYZ.Zero;

        public void SetBoxCenter(XYZ point) => Center = point;

        public Outline GetBoxOutline() => BoxOutline ?? new Outline(Center ?? XYZ.Zero, Center ?? XYZ.Zero);

        /// <summary>How the view is turned on the sheet.</summary>
        public ViewportRotation Rotation { get; set; } = ViewportRotation.None;
    }
}
