using System.Linq;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.UI.Configuration.MainExportConfiguration.Models;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J9: the export configuration window shows the chosen configuration as one node with its tabs;
    /// the file and folder naming tabs only for the saw types that name their files by parameters.
    /// </summary>
    public class MainExportConfigTreeWindowVMTests
    {
        [Fact]
        public void A_configuration_without_naming_by_parameters_shows_its_four_tabs_in_order()
        {
            var config = new ExportConfiguration { ConfigurationName = "Walls" };

            var vm = new MainExportConfigTreeWindowVM(config, null);

            var node = Assert.Single(vm.TreeNodes);
            Assert.Equal("Walls", node.DisplayName);
            Assert.Same(config, node.Data);
            Assert.Equal(new[] { "CommonSettingsTab", "ExportSettingsTab", "CutsNamingTab", "AdvancedSetupConfigurationTab" },
                node.TabsProvider.Select(x => x.TAG).ToArray());
        }
    }
}
