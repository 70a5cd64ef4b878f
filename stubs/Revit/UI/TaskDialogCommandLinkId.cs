// Stands in for Revit's Autodesk.Revit.UI.TaskDialogCommandLinkId.
namespace Autodesk.Revit.UI
{
    public enum TaskDialogCommandLinkId
    {
        CommandLink1,
        CommandLink2
    }
}
