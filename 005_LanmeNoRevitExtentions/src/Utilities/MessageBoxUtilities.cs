using System.Windows.Forms;
using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// The add-in's message boxes. ShowMessage and ShowMessageYesNo-style calls that take an mlCode
    /// look the text up through Localization; the Show*Text/ShowMessage1 calls show the text as given.
    /// </summary>
    public static class MessageBoxUtilities
    {
        public static string GetString(string mlCode) => Localization.GetString(mlCode);

        /// <summary>Shows the localized text of <paramref name="mlCode"/>.</summary>
        public static DialogResult ShowMessage(string mlCode, MessageBoxIcon icon) =>
            Show(Localization.GetString(mlCode), string.Empty, MessageBoxButtons.OK, icon, false, false);

        /// <summary>
        /// Shows <paramref name="message"/> as given; <paramref name="topMost"/> keeps the box above other windows,
        /// <paramref name="doClipboardCopy"/> also puts the text on the clipboard (used for exception texts).
        /// </summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon = MessageBoxIcon.Information, bool topMost = false, bool doClipboardCopy = false) =>
            Show(message, string.Empty, MessageBoxButtons.OK, icon, topMost, doClipboardCopy);

        public static DialogResult ShowMessageWithTitle(string message, string title, MessageBoxIcon icon, bool topMost = false, bool doClipboardCopy = false) =>
            Show(message, title, MessageBoxButtons.OK, icon, topMost, doClipboardCopy);

        public static DialogResult ShowText(string text, MessageBoxIcon icon = MessageBoxIcon.Information) =>
            Show(text, string.Empty, MessageBoxButtons.OK, icon, false, false);

        public static DialogResult ShowTextError(string text) =>
            Show(text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error, false, false);

        public static DialogResult ShowMessageYesNo(string text, MessageBoxIcon icon = MessageBoxIcon.Question) =>
            Show(text, string.Empty, MessageBoxButtons.YesNo, icon, false, false);

        public static DialogResult ShowTextYesNoVB(string text) =>
            Show(text, string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question, false, false);

        private static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool topMost, bool doClipboardCopy)
        {
            if (doClipboardCopy && !string.IsNullOrEmpty(text))
            {
                try { Clipboard.SetText(text); }
                catch { }
            }

            if (!topMost)
                return MessageBox.Show(text, caption, buttons, icon);

            using (Form owner = new Form { TopMost = true })
                return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
