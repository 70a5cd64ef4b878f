/*
 * Uses a temporary folder with a unique name to check the settings provider built by the paths
 * dialog. The first load writes the settings file with the personal path selected, and a later
 * save and load returns the path chosen since.
 */
using System;
using System.IO;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryPath.View;
using Xunit;

namespace LanmeNo.Tests.CommonControls
{
    // J11 (configure the configuration paths): the location settings the dialog starts from.
    public class ConfigurePathsTests
    {
        [Fact]
        public void First_load_writes_the_personal_path_selected_and_later_loads_read_the_saved_choice()
        {
            string folder = Path.Combine(Path.GetTempPath(), "r6g8_paths_" + Guid.NewGuid().ToString("N"));
            string personal = Path.Combine(folder, "personal");
            try
            {
                var provider = new ConfigurePathsShower().SetRepositoryDirectory(folder).SetInitialPersonalPath(personal).CreateDockSettingsProvider();

                var first = provider.Load();
                Assert.True(File.Exists(provider.FilePath));
                Assert.Equal(personal, first.GetPath());

                // ActivateOrAddNew makes the repository folder the selected path, so the reload
                // after Save must report it instead of the personal path.
                first.ActivateOrAddNew(folder);
                provider.Save(first);
                Assert.Equal(folder, provider.Load().GetPath());
            }
            finally
            {
                // Runs even when an assertion fails, so no folder is left behind in the temp
                // directory.
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
