/*
 * Checks how ConfigPaths chooses and lists configuration folders. ActivateOrAddNew selects an
 * entry whose text matches, or else appends a new Shared entry and selects it. SetPath then
 * changes the text of the selected entry. GetAllNotEmptyPaths keeps only entries whose folder
 * exists on disk.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Common.DTO;
using Xunit;

namespace LanmeNo.Tests.Common
{
    public class ConfigPathsTests
    {
        [Fact]
        public void Activating_a_new_path_adds_it_as_the_selected_shared_path()
        {
            var paths = new ConfigPaths { Configs = new List<ConfigPath> { ConfigPath.Create(PathType.Personal, Guid.NewGuid(), true, "a") } };

            // "b" is not listed yet, so it is added.
            paths.ActivateOrAddNew("b");

            Assert.Equal("b", paths.GetPath());
            Assert.Equal(PathType.Shared, paths.GetConfigPath().Type);
            // Selecting the new entry clears the selection on "a".
            Assert.False(paths.Configs[0].IsSelected);

            paths.SetPath("c");
            // SetPath replaces the text of the selected "b" with "c" rather than adding a third
            // entry.
            Assert.Equal(new[] { "a", "c" }, paths.Configs.ConvertAll(c => c.PathText));
        }

        [Fact]
        public void Activating_a_listed_path_makes_it_the_selected_one()
        {
            var paths = new ConfigPaths { Configs = new List<ConfigPath> { ConfigPath.Create(PathType.Personal, Guid.NewGuid(), true, "a"), ConfigPath.Create(PathType.Shared, Guid.NewGuid(), false, "b") } };

            paths.ActivateOrAddNew("b");

            Assert.Equal("b", paths.GetPath());
            Assert.Equal(2, paths.Configs.Count);
        }

        [Fact]
        public void Only_paths_that_exist_on_disk_are_listed()
        {
            var paths = new ConfigPaths { Configs = new List<ConfigPath> { ConfigPath.Create(PathType.Personal, Guid.NewGuid(), true, System.IO.Path.GetTempPath()), ConfigPath.CreateEmpty(PathType.Company), ConfigPath.Create(PathType.Shared, Guid.NewGuid(), false, "/no/such/folder") } };

            // The empty Company entry and the folder that does not exist are both left out. Only
            // the temporary folder, which exists, is kept.
            Assert.Equal(new[] { System.IO.Path.GetTempPath() }, paths.GetAllNotEmptyPaths());
        }
    }
}
