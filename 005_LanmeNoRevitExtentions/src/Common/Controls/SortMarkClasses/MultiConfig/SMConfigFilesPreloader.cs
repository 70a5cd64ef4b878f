using System.IO;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// Brings the library's sort-mark configurations of a category ("...SMConfig-Walls-....xml")
    /// into the folder the configurations are used from (by default a SortMark folder beside the
    /// user's settings).
    /// </summary>
    public class SMConfigFilesPreloader
    {
        private readonly string _sourceDirectory;

        public string DestinationDirectory { get; set; }

        public SMConfigFilesPreloader(string sourceDirectory, string settingsDirectory)
        {
            _sourceDirectory = sourceDirectory;
            DestinationDirectory = Path.Combine(settingsDirectory, "SortMark");
        }

        /// <summary>Copies the category's configurations; with replaceExisting the copies already there are replaced.</summary>
        public void LoadNeededFilesToDestination(BuiltInCategory category, bool replaceExisting)
        {
            Directory.CreateDirectory(DestinationDirectory);
            if (string.IsNullOrEmpty(_sourceDirectory) || !Directory.Exists(_sourceDirectory))
            {
                return;
            }
            string pattern = "*SMConfig-" + LabelUtils.GetLabelFor(category) + "*.xml";
            foreach (string file in Directory.GetFiles(_sourceDirectory, pattern))
            {
                string destination = Path.Combine(DestinationDirectory, Path.GetFileName(file));
                if (replaceExisting || !File.Exists(destination))
                {
                    File.Copy(file, destination, true);
                }
            }
        }
    }
}
