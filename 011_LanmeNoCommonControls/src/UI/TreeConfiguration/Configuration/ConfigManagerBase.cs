/*
 * What the configuration managers of the tree configuration window share: the document, the
 * window, the folder of the configuration files, the name of the configuration to select and the
 * window's combo box of configurations. A configuration named N is kept as N.xml in that folder.
 */
using System.IO;
using System.Windows.Controls;
using Autodesk.Revit.DB;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Configuration
{
    public abstract class ConfigManagerBase
    {
        protected ConfigManagerBase(Document doc, TreeConfigMainWindow window)
        {
            Doc = doc;
            Window = window;
        }

        public Document Doc { get; protected set; }

        public TreeConfigMainWindow Window { get; protected set; }

        public string PathToConfigs { get; set; }

        public string DefaultConfigName { get; set; }

        public ComboBox CbConfigs { get; set; }

        /// <summary>Deletes the file of the configuration of that name, where there is one.</summary>
        public void DeleteFile(string configurationName)
        {
            if (string.IsNullOrWhiteSpace(PathToConfigs) || string.IsNullOrWhiteSpace(configurationName))
                return;
            string path = Path.Combine(PathToConfigs, configurationName + ".xml");
            if (File.Exists(path))
                File.Delete(path);
        }
    }
}
