using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Migrate2014
{
    /// <summary>Places views on sheets.</summary>
    public static class SheetViews
    {
        /// <summary>Places the view on the sheet with its centre at the point; null when the view can not go on the sheet.</summary>
        public static Viewport CreateViewInSheet(ViewSheet sheet, View view, UV point)
        {
            if (sheet == null || view == null)
                return null;
            Document doc = sheet.Document;
            if (!Viewport.CanAddViewToSheet(doc, sheet.Id, view.Id))
                return null;
            point ??= UV.Zero;
            return Viewport.Create(doc, sheet.Id, view.Id, new XYZ(point.U, point.V, 0));
        }
    }
}
