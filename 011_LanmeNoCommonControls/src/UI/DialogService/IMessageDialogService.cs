/*
 * The service a view model or command shows its messages to the user with. (Its dialogs are added
 * as their callers come in; the commands that hold one here only pass it on.)
 */
namespace LanmeNo.CommonControls.UI.DialogService
{
    public interface IMessageDialogService
    {
    }
}
