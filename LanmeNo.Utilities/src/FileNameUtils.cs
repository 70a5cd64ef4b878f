/*
 * Checks of names the user gives to files (configuration names and the like).
 */
using System.IO;
using System.Windows.Forms;

namespace LanmeNo.Utilities
{
    public static partial class FileNameUtils
    {
        /// <summary>
        /// True when the name is not blank and holds no character a file name may not hold; with
        /// showMessage an invalid name is reported to the user.
        /// </summary>
        public static bool IsFileNameValid(this string fileName, bool showMessage)
        {
            bool valid = !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && fileName.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) < 0;
            if (!valid && showMessage)
            {
                MessageBox.Show("The name is empty or holds characters a file name may not hold: \\ / : * ? \" < > |", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return valid;
        }
    }
}
