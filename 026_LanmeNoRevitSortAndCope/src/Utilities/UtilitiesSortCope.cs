/*
 * Messages of the coping commands: the text of an ml code shown under the tool's title.
 */
using System.Windows.Forms;
using Ac.Mui;

namespace LanmeNo.Revit.SortAndCope.Utilities
{
    public static class UtilitiesSortCope
    {
        public static void ShowMessage(string mlCode, string caption)
        {
            MessageBox.Show(Localization.GetString(mlCode), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
