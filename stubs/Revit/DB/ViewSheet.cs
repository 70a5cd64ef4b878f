// Stands in for Revit's Autodesk.Revit.DB.ViewSheet: a sheet and the views placed on it.
using System.Linq;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ViewSheet : View
    {
        private readonly HashSet<ElementId> _placed = new HashSet<ElementId>();

        public override ViewType ViewType { get; set; } = ViewType.DrawingSheet;

        public string SheetNumber { get; set; } = string.Empty;

        /// <summary>Stand-in only: places a view on the sheet (what Viewport.Create does in Revit).</summary>
        public void PlaceView(View view) => _placed.Add(view.Id);

        public ISet<ElementId> GetAllPlacedViews() => new HashSet<ElementId>(_placed);

        /// <summary>The viewports of the document that stand on this sheet.</summary>
        public ISet<ElementId> GetAllViewports() =>
            new HashSet<ElementId>(new FilteredElementCollector(Document).OfClass(typeof(Viewport)).Cast<Viewport>().Where(v => v.SheetId == Id).Select(v => v.Id));

        public static ViewSheet Create(Document document, ElementId titleBlockTypeId) => document.AddElement(new ViewSheet());
    }
}
