namespace LanmeNo.Revit.FramingDimensioning.Common.Messaging
{
    /// <summary>
    /// Tells the user something or asks a yes/no question.
    /// </summary>
    public interface IMessenger
    {
        void ShowMessage(string text, string caption);

        void ShowError(string text, string caption);

        bool AskQuestion(string text, string caption);
    }
}
