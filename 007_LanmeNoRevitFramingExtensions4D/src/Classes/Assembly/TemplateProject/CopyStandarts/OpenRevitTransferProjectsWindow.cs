/*
 * Opens Revit's Transfer Project Standards dialog by posting the built-in command, and does so
 * only when uiApp is non-null and Revit reports that the command can be posted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    public class OpenRevitTransferProjectsWindow
    {
        public static void Open(UIApplication uiApp)
        {
            if (uiApp != null)
            {
                const PostableCommand _COMMAND = PostableCommand.TransferProjectStandards;
                var commandId = RevitCommandId.LookupPostableCommandId(_COMMAND);
                if (uiApp.CanPostCommand(commandId))
                {
                    uiApp.PostCommand(commandId);
                }
            }

        }

    }
}
