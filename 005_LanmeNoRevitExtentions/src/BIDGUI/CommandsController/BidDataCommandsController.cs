/*
 * The commands of a bid data window's grid menu, kept by their menu name (the localization key,
 * e.g. menuItemChangeValue) in its command manager; HideCommands hides them all, as after the
 * window's categories change.
 */
namespace LanmeNo.Revit.Extentions.BIDGUI.CommandsController
{
    public class BidDataCommandsController
    {
        public BidDataCommandManager _commandManager = new BidDataCommandManager();

        public void HideCommands()
        {
            foreach (System.Windows.Forms.ToolStripItem command in _commandManager.Commands.Values)
            {
                command.Visible = false;
            }
        }
    }
}
