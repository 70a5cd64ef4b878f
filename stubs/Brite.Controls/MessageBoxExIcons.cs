// Stands in for Brite.Controls.MessageBoxExIcons: the icon a message box shows beside its text.
namespace Brite.Controls
{
    public enum MessageBoxExIcons
    {
        None,
        Information,
        Question,
        Warning,
        Error
    }
}
