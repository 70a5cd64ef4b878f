/*
 * Resolves, and where needed creates, the folders that hold framing, shop drawing, dimensioning
 * and selection filter configurations, and shows the dialog where the user picks that storage
 * location. GetPathToCommonToolFolderNotChanging builds a fixed base folder under application
 * data. GetFramingToolsMainToolFolder then chooses the working root: either that base or a stored
 * path, with a sub-product folder added in CLT or documentation mode. Every per-kind getter
 * appends fixed subfolder names to that working root, and location settings are read and written
 * through ConfigAppDomain.
 */
using Ac.Mui;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryPath.View;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using System;
using System.IO;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ConfigurationRepositoryPathUtils
    {
        /// <summary>
        /// Sets up the path dialog helper without showing it and loads its stored configurations.
        /// Returns true only when at least one configuration is loaded. A null directory falls back
        /// to the user-specific folder setting.
        /// </summary>
        public static bool CreateDefaultConfigurationFilesLocationUserSettingsPathXml(string? configDirectoryPath = null)
        {
            configDirectoryPath = configDirectoryPath ?? ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG15.SpecialFolderForUserSpecificFiles", "");
            return new ConfigurePathsShower()
                .SetRepositoryDirectory(configDirectoryPath)
                .SetInitialPersonalPath(GetPathToCommonToolFolderNotChanging())
                .CreateDockSettingsProvider()
                .Load().Configs.Count > 0;
        }

        public static bool ConfigurePath(string formTitle, string? formSubtitle = null, string? configDirectoryPath = null)
        {
            configDirectoryPath = configDirectoryPath ?? ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG15.SpecialFolderForUserSpecificFiles", "");
            var configurePathsShower = new ConfigurePathsShower()
                .SetTitle(formTitle)
                .SetMainOuterGroupBoxHeader(formSubtitle ?? Localization.GetString("labelSelectWhereToStoreFramingConfigFiles"))
                .SetRepositoryDirectory(configDirectoryPath)
                .SetInitialPersonalPath(GetPathToCommonToolFolderNotChanging());

            // The chosen location is only acted on when the dialog returns true. The dialog's
            // result is returned unchanged either way.
            bool result = configurePathsShower.ShowDialog();

            if (result)
            {
                // Asks the controller for the active location under the same repository directory
                // the dialog used. The window settings key is updated only if that folder exists,
                // so a missing location leaves the old value in place. Example: an active location
                // of D:\Cfg stores D:\Cfg\Tool Settings.
                var activeLocationPath = LanmeNo.CommonControls.Services.ConfigurePathsController.Create()
                    .SetDirectoryPath(configDirectoryPath)
                    .GetActiveLocation();
                if (InputOutputUtilities.DirectoryExists(activeLocationPath))
                {
                    var windowSettingsPath = Path.Combine(activeLocationPath, "Tool Settings");
                    ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsG15.SpecialFolderForUserSpecificFiles.Window", windowSettingsPath);
                }
            }

            return result;
        }

        public static string GetPathToCommonToolFolderNotChanging()
        {
            string commonToolFolderNotChanging;
            // In truss mode the tool's application data folder is used directly. Otherwise the
            // common settings folder is nested inside the tool-name folder under the roaming
            // ApplicationData folder.
            if (GLOBAL_PARAMETERS.IsTruss)
            {
                commonToolFolderNotChanging = ApplicationData.GetApplicationDataAndToolFolder();
            }
            else
            {
                var applicationDataFolderName = ApplicationData.GetFolderNameInFolder(
                    toolNameFolderName: ApplicationData.GetToolNameFolderName(),
                    parentFoldePath: Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

                commonToolFolderNotChanging = ApplicationData.GetFolderNameInFolder(
                    toolNameFolderName: GLOBAL_STATE.CommonSettingFolderName,
                    parentFoldePath: applicationDataFolderName);
            }
            // Creating the folder here means callers always get an existing folder. Creation
            // errors are not caught and reach the caller.
            if (!Directory.Exists(commonToolFolderNotChanging))
            {
                Directory.CreateDirectory(commonToolFolderNotChanging);
            }
            return commonToolFolderNotChanging;
        }

        public static string GetFramingToolsMainToolFolder()
        {
            if (GLOBAL_PARAMETERS.IsTruss)
            {
                var truss = GetPathToCommonToolFolderNotChanging();
                // Adds the configured sub-product folder name onto the base folder.
                if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                {
                    truss = Path.Combine(truss, ConfigAppDomain.GetValue("ApplicationData_SubProductG15CLT", ""));
                }
                return truss;
            }
            else
            {
                // Reads the stored path. If none is stored, the fixed base folder is saved as the
                // path, so later calls return it consistently.
                var configPaths = FramingConfigurationPathConfigUtils.GetPathSettingsOld();
                var path = configPaths.GetPath();
                if (path == null)
                {
                    path = GetPathToCommonToolFolderNotChanging();
                    FramingConfigurationPathConfigUtils.SetPath(configPaths, path);
                }
                // In this mode the path resolved above is replaced by the GetPathSettings result,
                // with the sub-product folder added.
                if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                {
                    path = FramingConfigurationPathConfigUtils.GetPathSettings();
                    path = Path.Combine(path, ConfigAppDomain.GetValue("ApplicationData_SubProductG15CLT", ""));
                }
                return path;
            }
        }

        public static string GetPathToFramingConfigurations()
        {
            // Example: the working root plus "Framing Configurations" plus CONF_PREFIX as the last
            // segment.
            return Path.Combine(GetPathToFramingConfigurationsMainFolder(), GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        private static string GetPathToFramingConfigurationsMainFolder()
        {
            return Path.Combine(GetPathToCommonToolFolder(), "Framing Configurations");
        }

        public static string GetPathToShopDrawingConfigurationsMainFolder()
        {
            return Path.Combine(GetPathToCommonToolFolder(), "Shop Drawing Configurations", "Shop Drawing Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        public static string GetPathToFrameDimensioningConfigurationsMainFolder()
        {
            return Path.Combine(GetPathToCommonToolFolder(), "Shop Drawing Configurations", "Dimensioning Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        public static string GetOrCreatePathToSelectionFiltersConfigurations()
        {
            string path = Path.Combine(GetPathToCommonToolFolder(), "Selection Filters Configurations");
            // If the folder cannot be created, an empty string is returned instead of throwing, so
            // callers must check for it.
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception)
            {
                path = string.Empty;
            }
            return path;
        }

        /// <summary>
        /// This follows the stored or mode-dependent root, so it can differ from the fixed base
        /// folder.
        /// </summary>
        public static string GetPathToCommonToolFolder()
        {
            return GetFramingToolsMainToolFolder();
        }

        public static void DeleteDefaultFramingConfigurationsFolder()
        {
            try
            {
                // Recursively deletes the fixed base folder. Any error, including a folder that
                // does not exist, is swallowed.
                Directory.Delete(GetPathToCommonToolFolderNotChanging(), true);
            }
            catch
            {
                // ignored
            }
        }
    }
}
