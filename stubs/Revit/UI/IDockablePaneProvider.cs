// Stands in for Revit's Autodesk.Revit.UI.IDockablePaneProvider: the page Revit hosts in a dockable pane sets the pane up.
namespace Autodesk.Revit.UI
{
    public interface IDockablePaneProvider
    {
        void SetupDockablePane(DockablePaneProviderData data);
    }
}
