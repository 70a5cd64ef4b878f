/*
 * Shows user messages through WPF message boxes. Plain messages and errors get an OK button with a
 * question or error icon, and questions get Yes and No buttons.
 */
using System.Windows;

namespace LanmeNo.Revit.FramingDimensioning.Common.Messaging
{
    public class DefaultMessenger : IMessenger
    {
        public void ShowMessage(string text, string caption)
        {
            ShowMessage(text, caption, MessageBoxImage.Question);
        }

        public void ShowError(string text, string caption)
        {
            ShowMessage(text, caption, MessageBoxImage.Error);
        }

        public bool AskQuestion(string text, string caption)
        {
            // Only Yes counts as agreement; No or closing the box returns false.
            return MessageBox.Show(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        private void ShowMessage(string text, string caption, MessageBoxImage image)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, image);
        }
    }
}
