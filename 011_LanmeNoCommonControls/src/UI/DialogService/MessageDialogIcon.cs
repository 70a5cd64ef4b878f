/*
 * The icon a message dialog shows.
 */
namespace LanmeNo.CommonControls.UI.DialogService
{
    public enum MessageDialogIcon
    {
        None,
        Information,
        Success,
        Warning,
        Error,
        Question,
        Exclamation,
    }
}
