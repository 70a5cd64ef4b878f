// Stands in for Revit's Autodesk.Revit.DB.ElementNode: an element a 2D export meets.
namespace Autodesk.Revit.DB
{
    public class ElementNode
    {
        public ElementNode(ElementId elementId) { ElementId = elementId; }

        public ElementId ElementId { get; }
    }
}
