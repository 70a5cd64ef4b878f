/*
 * Questions put to the user before a file is changed.
 */
using System.Windows.Forms;

namespace LanmeNo.Utilities
{
    public static class MessageBoxZaltezaUtils
    {
        /// <summary>
        /// Asks whether the existing file (or configuration) of that name may be overwritten; true for Yes.
        /// </summary>
        public static bool PickIfToAllowToOverwriteFile(string name)
        {
            return MessageBox.Show($"\"{name}\" already exists. Do you want to overwrite it?", "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
