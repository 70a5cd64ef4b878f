using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>Lets the user choose files to open.</summary>
    public static class BrowseUtilities
    {
        /// <summary>The files the user chose (several may be), or null when cancelled.</summary>
        public static string[] BrowseForFilePaths(string initialDirectory, string filter, bool restoreDirectory)
        {
            using OpenFileDialog dialog = new OpenFileDialog { InitialDirectory = initialDirectory, Filter = filter, Multiselect = true, RestoreDirectory = restoreDirectory };
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames : null;
        }

        /// <summary>The one file the user chose, or null when cancelled.</summary>
        public static string BrowseForFilePath(string initialDirectory, string filter, bool checkFileExists, bool restoreDirectory, string title)
        {
            using OpenFileDialog dialog = new OpenFileDialog { InitialDirectory = initialDirectory, Filter = filter, CheckFileExists = checkFileExists, RestoreDirectory = restoreDirectory, Title = title };
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }
    }
}
