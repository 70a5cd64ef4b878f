// Stands in for Brite.Controls.MessageBoxExButton: a button of a message box; Value is what the box answers when it is pressed,
// Text its caption (an underscore marks the access key).
namespace Brite.Controls
{
    public class MessageBoxExButton
    {
        public MessageBoxExButton(string value, string text)
        {
            Value = value;
            Text = text;
        }

        public string Value { get; }

        public string Text { get; }
    }
}
