// Stands in for Revit's Autodesk.Revit.UI.DockablePaneState: where a dockable pane sits, and its rectangle when floating.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class DockablePaneState
    {
        public DockPosition DockPosition { get; set; } = DockPosition.Tabbed;

        public Rectangle FloatingRectangle { get; private set; }

        public void SetFloatingRectangle(Rectangle rectangle) => FloatingRectangle = rectangle;
    }
}
