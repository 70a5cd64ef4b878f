// Stands in for Revit's Autodesk.Revit.UI.DockPosition: the sides a dockable pane can dock to, or floating, or tabbed.
namespace Autodesk.Revit.UI
{
    public enum DockPosition
    {
        Top,
        Left,
        Right,
        Bottom,
        Tabbed,
        Floating
    }
}
