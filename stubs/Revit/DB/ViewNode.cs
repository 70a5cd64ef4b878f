// Stands in for Revit's Autodesk.Revit.DB.ViewNode: the view an export starts with.
namespace Autodesk.Revit.DB
{
    public class ViewNode
    {
        public ViewNode(ElementId viewId) { ViewId = viewId; }

        public ElementId ViewId { get; }
    }
}
