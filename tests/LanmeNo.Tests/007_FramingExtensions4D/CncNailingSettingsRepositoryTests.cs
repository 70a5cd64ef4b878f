/*
 * Writes nailing sets as XML files into a temp folder that the constructor creates and Dispose
 * deletes. It then checks how the repository picks the default set, completes a set read from disk
 * and finds the set for a layer's link row. Every saved set holds a single NailingSpacing item, so
 * anything else the repository returns was added on reading.
 */
using System;
using System.IO;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities.AppDomainUtils;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// The saved CNC nailing settings a sheathing layer is nailed by: the default set, the set a
    /// layer's link row names, and the settings a set read from disk is completed with.
    /// </summary>
    public class CncNailingSettingsRepositoryTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own folder, so tests running side by
        /// side don't see each other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "h007c_nailing_" + Guid.NewGuid().ToString("N"));

        public CncNailingSettingsRepositoryTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The file is named after the set, "&lt;name&gt;.xml", and the view model is returned so a
        /// test can read its GUID.
        /// </summary>
        private CncNailingConfigurationVM Save(string name, double spacing)
        {
            var vm = new CncNailingConfigurationVM { ConfigurationName = name, CncNailingSettings = new CncNailingConfiguration() };
            vm.CncNailingSettings.ConfigItems.Add(new CncNailingConfigItem(NailingLineOffsetType.NailingSpacing, spacing));
            ApplicationData.SerializeXmlWithPath(vm, Path.Combine(_folder, name + ".xml"));
            return vm;
        }

        [Fact]
        public void DefaultSetIsTheOneNamedAsDefaultAndIsCompletedWithEveryKindOfSetting()
        {
            Save("Walls", 0.5);
            Save("Floors", 0.25);
            // Without this stored name, the repository has no marked default.
            new DefaultConfigurationNameProvider(_folder) { ConfigurationName = "Floors" }.Persist();

            var repository = new CncNailingSettingsConfigurationRepository(_folder);
            var defaultSet = repository.GetDefaultConfig().Item;

            Assert.Equal("Floors", defaultSet.ConfigurationName);
            // The spacing saved for "Floors" (0.25) is kept, not replaced by a default.
            Assert.Equal(0.25, defaultSet.CncNailingSettings.GetLayerValue(NailingLineOffsetType.NailingSpacing, 1));
            // After completion the set holds one item for each NailingLineOffsetType value, though
            // the file held one item.
            Assert.Equal(Enum.GetValues(typeof(NailingLineOffsetType)).Length, defaultSet.CncNailingSettings.ConfigItems.Count);
            // NailingSpacingExterior was never saved, so it comes back as DefaultNailingSpacing.
            Assert.Equal(CncNailingConfiguration.DefaultNailingSpacing, defaultSet.CncNailingSettings.GetLayerValue(NailingLineOffsetType.NailingSpacingExterior, 1));
            Assert.Equal(2, repository.GetConfigBaseInfo().Count);
        }

        [Fact]
        public void WithoutAStoredDefaultTheFirstSetIsTakenAndAnEmptyFolderGivesANewSet()
        {
            // In an empty folder GetDefaultConfig gives null, while GetDefaultConfiggg still
            // returns a set.
            Assert.Null(new CncNailingSettingsConfigurationRepository(_folder).GetDefaultConfig());
            Assert.NotNull(new CncNailingSettingsConfigurationRepository(_folder).GetDefaultConfiggg());

            Save("Walls", 0.5);
            // A new repository reads the folder as it is now. With no stored default, the only
            // saved set, "Walls", is returned.
            Assert.Equal("Walls", new CncNailingSettingsConfigurationRepository(_folder).GetDefaultConfiggg().ConfigurationName);
        }

        [Fact]
        public void ALayerFindsItsSetByGuidAfterTheSetWasRenamed()
        {
            var saved = Save("Walls renamed", 0.5);
            // The row still names "Walls" but carries the GUID of the file saved as "Walls
            // renamed".
            var row = new HostObjectLayerConfigVM { ConfigurationName = "Walls", ConfigurationGUID = saved.GUID };

            var repository = new CncNailingSettingsConfigurationRepository(_folder);
            var found = repository.GetConfiguration(row);

            Assert.Equal("Walls renamed", found.ConfigurationName);
            // The lookup matches by GUID and also writes the current name back onto the row.
            Assert.Equal("Walls renamed", row.ConfigurationName);
            // An unknown name gives null.
            Assert.Null(repository.GetConfiguration("Roofs"));
        }
    }
}
