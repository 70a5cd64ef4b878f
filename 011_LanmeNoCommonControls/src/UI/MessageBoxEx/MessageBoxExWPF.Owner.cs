using System.Collections.Generic;
using System.Windows.Forms;
using Brite.Controls;

namespace LanmeNo.CommonControls.UI.MessageBoxEx
{
    public static partial class MessageBoxExWPF
    {
        /// <summary>The window the box being shown belongs to (null: none).</summary>
        private static IWin32Window _owner;

        /// <summary>
        /// The box over the given owner window; with an option text, it shows the option check box too. The template data is the
        /// window's data context.
        /// </summary>
        public static string Show(IWin32Window owner, string text, string title, List<MessageBoxExButton> buttons,
            MessageBoxExIcons icon, string optionCheckText, object templateData)
        {
            var info = new MessageBoxExInfo
            {
                Text = text,
                Title = title,
                Buttons = buttons,
                Icon = icon,
                UseOptionCheck = optionCheckText != null,
                OptionCheckText = optionCheckText
            };
            _owner = owner;
            try
            {
                return Show(info, templateData);
            }
            finally
            {
                _owner = null;
            }
        }
    }
}
