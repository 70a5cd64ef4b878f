/*
 * Finds the folder configurations are kept in. A folder may hold a ConfigPaths file naming the
 * chosen location (personal, company or shared); the chosen location is the active one when it
 * exists on disk, and otherwise the personal path given (or the folder itself) is.
 */
using System.IO;
using LanmeNo.Common.DTO;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.CommonControls.Services
{
    public class ConfigurePathsController
    {
        public const string ConfigPathsFileName = "ConfigPaths.xml";

        private string _initialPersonalPath;
        private string _directoryPath;

        public static ConfigurePathsController Create() => new ConfigurePathsController();

        /// <summary>The personal folder: used when no other location is chosen, and where the choice is kept.</summary>
        public ConfigurePathsController SetInitialPersonalPath(string path)
        {
            _initialPersonalPath = path;
            return this;
        }

        /// <summary>The folder where the choice of location is kept, when it is not the personal folder.</summary>
        public ConfigurePathsController SetDirectoryPath(string path)
        {
            _directoryPath = path;
            return this;
        }

        public string GetActiveLocation()
        {
            string folder = _directoryPath ?? _initialPersonalPath;
            var paths = string.IsNullOrWhiteSpace(folder)
                ? null
                : ApplicationData.DeserializeXmlFromPath(typeof(ConfigPaths), Path.Combine(folder, ConfigPathsFileName)) as ConfigPaths;
            string chosen = paths?.GetPath();

            return !string.IsNullOrWhiteSpace(chosen) && Directory.Exists(chosen) ? chosen : _initialPersonalPath ?? folder;
        }
    }
}
