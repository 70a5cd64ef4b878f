/*
 * Reads the ConfigPaths file of a settings folder. When the folder holds none yet, the starting
 * settings (the personal path selected) are written there first, so the file always exists after
 * Load.
 */
using System.IO;
using LanmeNo.Common.DTO;
using LanmeNo.CommonControls.Services;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryPath.View
{
    public class ConfigPathsSettingsProvider
    {
        private readonly string _folder;
        private readonly string _initialPersonalPath;

        public ConfigPathsSettingsProvider(string folder, string initialPersonalPath)
        {
            _folder = folder;
            _initialPersonalPath = initialPersonalPath;
        }

        public string FilePath => Path.Combine(_folder, ConfigurePathsController.ConfigPathsFileName);

        public ConfigPaths Load()
        {
            var paths = File.Exists(FilePath)
                ? ApplicationData.DeserializeXmlFromPath(typeof(ConfigPaths), FilePath) as ConfigPaths
                : null;
            if (paths?.Configs == null || paths.Configs.Count == 0)
            {
                paths = new DefaultPathSettingsFactory(defaultPersonalPath: _initialPersonalPath).Construct();
                Save(paths);
            }
            return paths;
        }

        public void Save(ConfigPaths paths)
        {
            Directory.CreateDirectory(_folder);
            ApplicationData.SerializeXmlWithPath(paths, FilePath);
        }
    }
}
