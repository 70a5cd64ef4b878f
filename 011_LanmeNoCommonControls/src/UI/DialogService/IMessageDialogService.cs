/*
 * The service a view model or command shows its messages to the user with. (Its dialogs are added
 * as their callers come in; the commands that hold one here only pass it on.)
 */
namespace LanmeNo.CommonControls.UI.DialogService
{
    public interface IMessageDialogService
    {
        /// <summary>Shows the text under the title with an OK button, over the owner window when one is given.</summary>
        void ShowOkDialog(string title, string text, MessageDialogResult kind, System.Windows.Window owner = null);
    }
}
