// Stands in for Revit's Autodesk.Revit.DB.ImageExportOptions: what and how to export as images (the stand-in renders nothing).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ImageExportOptions
    {
        private List<ElementId> _views = new List<ElementId>();

        public ExportRange ExportRange { get; set; }

        public ImageResolution ImageResolution { get; set; }

        public ImageFileType HLRandWFViewsFileType { get; set; }

        public ImageFileType ShadowViewsFileType { get; set; }

        public string FilePath { get; set; } = string.Empty;

        public ZoomFitType ZoomType { get; set; }

        public int PixelSize { get; set; }

        public void SetViewsAndSheets(IList<ElementId> viewsAndSheets) => _views = viewsAndSheets.ToList();

        public IList<ElementId> GetViewsAndSheets() => _views.ToList();

        /// <summary>The file name an exported view would get: the view's name as a .png.</summary>
        public static string GetFileName(Document document, ElementId viewId) => (document.GetElement(viewId)?.Name ?? viewId.ToString()) + ".png";
    }
}
