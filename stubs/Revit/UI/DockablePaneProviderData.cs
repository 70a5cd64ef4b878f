// Stands in for Revit's Autodesk.Revit.UI.DockablePaneProviderData: what a pane provider tells Revit about its pane.
namespace Autodesk.Revit.UI
{
    public class DockablePaneProviderData
    {
        public System.Windows.FrameworkElement FrameworkElement { get; set; }

        public DockablePaneState InitialState { get; set; } = new DockablePaneState();

        public bool VisibleByDefault { get; set; } = true;
    }
}
