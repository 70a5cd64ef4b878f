using System;
using System.IO;
using System.Linq;
using LanmeNo.CncWood;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J10: "advanced configuration" (Core.ShowAdvancedExportConfigWindow) opens a WPF window on the advanced
    /// configurations of the "CNC Configurations" folder in the active configurations folder, with what the
    /// saw shows (Core.ConstructAdvancedExportSettingsVisibility). Its manager completes each configuration
    /// through that visibility and its Save button persists the configuration under its own name, where the
    /// repository reads it back.
    /// </summary>
    [Collection("Core saw type")]
    public class AdvancedConfigurationTests
    {
        [Fact]
        public void A_setting_changed_in_the_window_is_saved_for_the_saw_and_read_back()
        {
            CncType saw = Core.SawType;
            string name = "J10 " + Guid.NewGuid().ToString("N");
            string folder = AdvancedConfigVM.GetPath(Path.Combine(Core.GetActiveConfigurationsLocation(), "CNC Configurations"));
            try
            {
                Core.SawType = CncType.CncBullsEye;
                AdvancedExportSettingsVisibility visibility = Core.ConstructAdvancedExportSettingsVisibility();
                Assert.True(visibility.AddBottomPlatesNailingTab);

                var config = new AdvancedConfigVM { ConfigurationName = name };
                visibility.ManageConfigurationItems(config);
                config.MainFrameConfig.BottomPlatesNailingSettings.Perform = true;
                config.Persist("", folder);

                var saved = new AdvancedConfigRepository(folder).GetConfigBaseInfo().Single(c => c.ConfigurationName == name);
                Assert.True(saved.MainFrameConfig.PerformBottomPlatesToStudsNailing());
            }
            finally
            {
                Core.SawType = saw;
                File.Delete(Path.Combine(folder, name + ".xml"));
            }
        }
    }
}
