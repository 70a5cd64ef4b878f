using System;
using System.IO;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// The advanced configuration an export takes from the CNC configurations folder: the one its
    /// export configuration links by name, else the folder's default, completed with the settings
    /// missing from its file.
    /// </summary>
    public class AdvancedConfigRepositoryTests : IDisposable
    {
        private readonly string _cncFolder = Path.Combine(Path.GetTempPath(), "r9a_advanced_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_cncFolder))
                Directory.Delete(_cncFolder, true);
        }

        [Fact]
        public void TheLinkedConfigurationIsTakenElseTheDefaultOne()
        {
            var folder = AdvancedConfigVM.GetPath(_cncFolder);
            new AdvancedConfigVM { ConfigurationName = "Walls" }.Persist("", folder);
            new AdvancedConfigVM { ConfigurationName = "Floors" }.Persist("", folder);
            new DefaultConfigurationNameProvider(folder) { ConfigurationName = "Floors" }.Persist();

            var linked = AdvancedConfigRepository.GetDefaultConfigStatic(_cncFolder, "Walls");
            Assert.Equal("Walls", linked.ConfigurationName);
            Assert.Single(linked.SidingNailingSettings);
            Assert.Single(linked.SecondaryFramingConfig.Configurations);
            Assert.NotNull(linked.MainFrameConfig.BottomPlatesNailingSettings.StudsFilter);

            Assert.Equal("Floors", AdvancedConfigRepository.GetDefaultConfigStatic(_cncFolder, "Gone").ConfigurationName);
        }
    }
}
