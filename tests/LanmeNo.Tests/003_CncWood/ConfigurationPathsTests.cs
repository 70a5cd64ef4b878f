using System.IO;
using LanmeNo.CncWood;
using LanmeNo.CncWood.Commands;
using LanmeNo.CommonControls.Services;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryPath.View;
using LanmeNo.Utilities.AppDomainUtils;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J11: "configure the configuration paths" (Preloader.Load(); Core.ConfigureConfigurationPaths) opens
    /// ConfigurePathsShower on the personal folder Core names. Its folder dialog is WinForms; the folder
    /// the user picks becomes the selected entry of the ConfigPaths file kept in the personal folder, and
    /// from then on Core looks for the export configurations there.
    /// </summary>
    [Collection("Core saw type")]
    public class ConfigurationPathsTests
    {
        [Fact]
        public void The_folder_chosen_for_the_configurations_is_where_Core_looks_for_them()
        {
            // Core.GetInitialPersonalPath
            string personal = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "Export Configuration");
            string file = Path.Combine(personal, ConfigurePathsController.ConfigPathsFileName);
            byte[] kept = File.Exists(file) ? File.ReadAllBytes(file) : null;
            string chosen = Directory.CreateTempSubdirectory("configurations").FullName;
            try
            {
                var provider = new ConfigurePathsShower().SetInitialPersonalPath(personal).SetHelpUrl(cEHelp.GetHelpURL()).CreateDockSettingsProvider();
                var paths = provider.Load();
                paths.ActivateOrAddNew(chosen);
                provider.Save(paths);

                Assert.Equal(chosen, Core.GetActiveConfigurationsLocation());
            }
            finally
            {
                if (kept == null) File.Delete(file); else File.WriteAllBytes(file, kept);
                Directory.Delete(chosen, true);
            }
        }
    }
}
