/*
 * Lets the user choose where configuration files are kept. The choice is recorded in the
 * ConfigPaths file of the repository folder (or of the personal folder when no repository folder
 * is set): the chosen folder becomes the selected entry, added as a new one when no entry holds it.
 */
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryPath.View
{
    public class ConfigurePathsShower
    {
        private string _title;
        private string _mainOuterGroupBoxHeader;
        private string _repositoryDirectory;
        private string _initialPersonalPath;
        // The folder dialog has no help button: the address is kept for a dialog that shows one.
        private string _helpUrl;

        public ConfigurePathsShower SetTitle(string title)
        {
            _title = title;
            return this;
        }

        public ConfigurePathsShower SetMainOuterGroupBoxHeader(string header)
        {
            _mainOuterGroupBoxHeader = header;
            return this;
        }

        public ConfigurePathsShower SetRepositoryDirectory(string directory)
        {
            _repositoryDirectory = directory;
            return this;
        }

        public ConfigurePathsShower SetInitialPersonalPath(string path)
        {
            _initialPersonalPath = path;
            return this;
        }

        public ConfigurePathsShower SetHelpUrl(string helpUrl)
        {
            _helpUrl = helpUrl;
            return this;
        }

        /// <summary>The settings of the repository folder, or of the personal folder when none is set.</summary>
        public ConfigPathsSettingsProvider CreateDockSettingsProvider()
        {
            string folder = string.IsNullOrWhiteSpace(_repositoryDirectory) ? _initialPersonalPath : _repositoryDirectory;
            return new ConfigPathsSettingsProvider(folder, _initialPersonalPath);
        }

        /// <summary>True when the user chose a folder; it is then the selected location.</summary>
        public bool ShowDialog()
        {
            var provider = CreateDockSettingsProvider();
            var paths = provider.Load();
            using var dialog = new FolderBrowserDialog
            {
                Description = string.Join(" - ", new[] { _title, _mainOuterGroupBoxHeader }.Where(x => !string.IsNullOrWhiteSpace(x))),
                UseDescriptionForTitle = true,
                SelectedPath = paths.GetPath() ?? _initialPersonalPath ?? string.Empty,
            };
            if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(dialog.SelectedPath))
            {
                return false;
            }
            paths.ActivateOrAddNew(dialog.SelectedPath);
            provider.Save(paths);
            return true;
        }
    }
}
