// Stands in for Revit's Autodesk.Revit.UI.Events.TaskDialogShowingEventArgs: a task dialog about to be shown, with its message.
namespace Autodesk.Revit.UI.Events
{
    public class TaskDialogShowingEventArgs : DialogBoxShowingEventArgs
    {
        public string Message { get; set; } = string.Empty;
    }
}
