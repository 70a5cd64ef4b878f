// Stands in for Revit's Autodesk.Revit.UI.DockablePane: a pane of the Revit window, shown or hidden (the stand-in draws nothing).
namespace Autodesk.Revit.UI
{
    public class DockablePane
    {
        private bool _isShown;

        public DockablePane(DockablePaneId id) { Id = id; }

        public DockablePaneId Id { get; }

        /// <summary>Stand-in: nothing registers dockable panes here, so no pane exists.</summary>
        public static bool PaneExists(DockablePaneId id) => false;

        public bool IsShown() => _isShown;

        public void Show() => _isShown = true;

        public void Hide() => _isShown = false;
    }
}
