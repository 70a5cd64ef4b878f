// Stands in for Revit's Autodesk.Revit.UI.TaskDialog: keeps what the dialog would show; there is no UI to show it.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public class TaskDialog
    {
        public TaskDialog(string title)
        {
            Title = title;
        }

        public string Title { get; set; }

        public string MainInstruction { get; set; }

        public string MainContent { get; set; }

        private readonly Dictionary<TaskDialogCommandLinkId, string> _commandLinks = new Dictionary<TaskDialogCommandLinkId, string>();

        public void AddCommandLink(TaskDialogCommandLinkId linkId, string mainContent) => _commandLinks[linkId] = mainContent;

        /// <summary>Stand-in only: no dialog is shown; the answer is the one a closed dialog gives.</summary>
        public static TaskDialogResult Show(string title, string mainInstruction) => TaskDialogResult.Close;
    }
}
