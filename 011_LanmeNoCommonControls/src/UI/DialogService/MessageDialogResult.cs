namespace LanmeNo.CommonControls.UI.DialogService
{
    /// <summary>
    /// The kind of message a dialog shows (its icon).
    /// </summary>
    public enum MessageDialogResult
    {
        Error
    }
}
