using System.Windows;

namespace LanmeNo.CommonControls.UI.DialogService
{
    /// <summary>
    /// Shows the messages of view models and commands as message boxes.
    /// </summary>
    public class MessageDialogService : IMessageDialogService
    {
        public void ShowOkDialog(string title, string text, MessageDialogResult kind, Window owner = null)
        {
            MessageBoxImage image = kind == MessageDialogResult.Error ? MessageBoxImage.Error : MessageBoxImage.None;
            if (owner != null)
                MessageBox.Show(owner, text, title, MessageBoxButton.OK, image);
            else
                MessageBox.Show(text, title, MessageBoxButton.OK, image);
        }
    }
}
