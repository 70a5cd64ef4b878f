/*
 * Where the framing tools keep their configuration folder. The old record is a ConfigPaths file in
 * the tool's application data folder naming the chosen folder (none until one is set); the current
 * one is the location chosen in the configurable paths of the user-specific settings folder, or the
 * common tool folder. Written from ConfigurationRepositoryPathUtils.
 */
using System.IO;
using LanmeNo.Common.DTO;
using LanmeNo.CommonControls.Services;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FramingConfigurationPathConfigUtils
    {
        private static string GetOldSettingsFilePath()
        {
            return Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), ConfigurePathsController.ConfigPathsFileName);
        }

        /// <summary>
        /// The old record; when there is none yet, one whose selected path is not set (GetPath gives null).
        /// </summary>
        public static ConfigPaths GetPathSettingsOld()
        {
            ConfigPaths paths = null;
            try
            {
                var file = GetOldSettingsFilePath();
                if (File.Exists(file))
                    paths = ApplicationData.DeserializeXmlFromPath(typeof(ConfigPaths), file) as ConfigPaths;
            }
            catch
            {
            }

            if (paths == null)
            {
                paths = new DefaultPathSettingsFactory(allowEmpty: true).Construct();
                paths.SetPath(null);
            }
            return paths;
        }

        /// <summary>
        /// Sets the selected location of the old record and saves it.
        /// </summary>
        public static void SetPath(ConfigPaths paths, string path)
        {
            if (paths == null)
                return;
            paths.SetPath(path);
            try
            {
                ApplicationData.SerializeXmlWithPath(paths, GetOldSettingsFilePath());
            }
            catch
            {
            }
        }

        /// <summary>
        /// The location chosen in the user-specific settings folder, or the common tool folder.
        /// </summary>
        public static string GetPathSettings()
        {
            return ConfigurePathsController.Create()
                .SetDirectoryPath(ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG15.SpecialFolderForUserSpecificFiles", ""))
                .SetInitialPersonalPath(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolderNotChanging())
                .GetActiveLocation();
        }
    }
}
