// Stands in for Revit's Autodesk.Revit.UI.IDropHandler: what runs when data is dropped on a Revit view.
namespace Autodesk.Revit.UI
{
    public interface IDropHandler
    {
        void Execute(UIDocument document, object data);
    }
}
