using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncUtils.BuisnessLogic.Providers;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.UI.Configuration.MainExportConfiguration.Models;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J9: "configure the export parameters" opens a WPF window whose manager (MainExportConfigManager)
    /// takes the configurations of the active configurations folder (a "Default Configuration" when there
    /// is none), fits the chosen one to the saw (ExportConfiguration.ManageConfigBySaw) and shows it as one
    /// node with its tabs; the file and folder naming tabs only for the saw types that name their files by
    /// parameters, for which the manager makes a FileNamingPartsFiller. (Saving and reading configurations
    /// goes through XmlSerializer, which here stops at the WPF Visibility properties of
    /// CncExportCommonConfiguration: PresentationCore doesn't run on Linux.)
    /// </summary>
    [Collection("Core saw type")]
    public class MainExportConfigTreeWindowVMTests
    {
        [Fact]
        public void A_saw_naming_its_files_by_parameters_is_shown_the_naming_tabs_and_a_configuration_fitted_to_it()
        {
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(new Document("Project")) });
            var config = new ExportConfiguration { DocH = docH, IsPredefinedConfig = true, ConfigurationName = "Default Configuration", IsOriginPointByPointsOnBottomPlane = true };
            using (ExportModel.Saw(CncType.FanucShopFab))
            {
                var vm = new MainExportConfigTreeWindowVM(ExportConfiguration.ManageConfigBySaw(config), new FileNamingPartsFiller(docH));

                var node = Assert.Single(vm.TreeNodes);
                Assert.Equal("Default Configuration", node.DisplayName);
                Assert.Equal(new[] { "CommonSettingsTab", "ExportSettingsTab", "CutsNamingTab", "FileNamingTab", "FolderNamingTab", "AdvancedSetupConfigurationTab" },
                    node.TabsProvider.Select(x => x.TAG).ToArray());
                Assert.False(vm.ExportConfig.IsOriginPointByPointsOnBottomPlane);
            }
        }

        [Fact]
        public void A_saw_naming_its_files_otherwise_shows_no_naming_tabs()
        {
            var vm = new MainExportConfigTreeWindowVM(new ExportConfiguration { ConfigurationName = "Walls" }, null);

            Assert.Equal(new[] { "CommonSettingsTab", "ExportSettingsTab", "CutsNamingTab", "AdvancedSetupConfigurationTab" },
                Assert.Single(vm.TreeNodes).TabsProvider.Select(x => x.TAG).ToArray());
        }
    }
}
