/*
 * Silent messenger: messages and errors are dropped and every question is answered false, so code
 * that reports or asks can run without showing dialogs.
 */
namespace LanmeNo.Revit.FramingDimensioning.Common.Messaging
{
    public class EmptyMessenger : IMessenger
    {
        public bool AskQuestion(string text, string caption)
        {
            return false;
        }

        public void ShowError(string text, string caption)
        {
        }

        public void ShowMessage(string text, string caption)
        {
        }
    }
}
