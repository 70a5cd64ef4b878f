// Stands in for Brite.Controls.MessageBoxExInfo: what a message box shows (text, title, icon, buttons) and its optional check box,
// whose value the box writes back into OptionCheckValue.
using System.Collections.Generic;

namespace Brite.Controls
{
    public class MessageBoxExInfo
    {
        public string Text { get; set; }

        public string Title { get; set; }

        public MessageBoxExIcons Icon { get; set; }

        public List<MessageBoxExButton> Buttons { get; set; } = new List<MessageBoxExButton>();

        public bool UseOptionCheck { get; set; }

        public bool? OptionCheckValue { get; set; }

        public string OptionCheckText { get; set; }
    }
}
