/*
 * Tests the XML configuration repositories in a temporary folder that the constructor creates and
 * Dispose deletes, so each test starts empty. The tests cover single-file save and load with a
 * default provider, access modes and legacy conversion. They also cover folders of configuration
 * files with a stored default name, one-file-per-item directories, a partial reader that edits one
 * element of a larger file, and GUID-based equality of configuration names.
 */
using System;
using System.IO;
using System.Linq;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Data.Factory.Implemantations;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Data.Xml.Implemantations;
using LanmeNo.Repository.Repositories;
using LanmeNo.Repository.Repositories.Implementations;
using Xunit;

namespace LanmeNo.Tests.Repository
{
    public class RepositoryTests : IDisposable
    {
        /// <summary>
        /// A minimal configuration type. Persist returns false without writing, so every file on
        /// disk comes from the repositories under test.
        /// </summary>
        public class WallConfig : IXmlConfiguration, IXmlConfigurationWithPersistance<WallConfig>
        {
            public string ConfigurationName { get; set; }
            public string GUID { get; set; }
            public bool IsPedefinedConfig { get; set; }
            public double Spacing { get; set; }
            public bool Persist(string name = "") => false;
        }

        public class Stud
        {
            public int Count { get; set; }
        }

        /// <summary>
        /// Its Spacing of 0.6 is what the default test later finds in the file.
        /// </summary>
        private class DefaultWall : IFactory<WallConfig>
        {
            public WallConfig Construct() => new WallConfig { ConfigurationName = "Default", Spacing = 0.6 };
        }

        /// <summary>
        /// GetPath returns the folder passed in, so name and file lookups read the test folder.
        /// </summary>
        private class WallConfigRepository : GenericRepository<WallConfig>
        {
            private readonly string _folder;
            public WallConfigRepository(string folder) : base(folder) { _folder = folder; }
            public override string GetPath() => _folder;
        }

        /// <summary>
        /// The GUID suffix keeps the folder of one test from clashing with any other.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lanmeno-repo-" + Guid.NewGuid());

        public RepositoryTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Saves one configuration under fileName. The GUID is the name plus -id, so Alpha gives
        /// Alpha-id.
        /// </summary>
        private string Write(string fileName, string name, double spacing = 0)
        {
            string path = Path.Combine(_dir, fileName);
            XmlFileRepository<WallConfig>.Create(path).Save(new WallConfig { ConfigurationName = name, GUID = name + "-id", Spacing = spacing });
            return path;
        }

        [Fact]
        public void Xml_file_repository_saves_and_loads_a_configuration()
        {
            // The sub folder does not exist yet, so a true Save shows missing directories are
            // created.
            var repository = new XmlRepositoryFullReaderFactory<WallConfig>().Construct(Path.Combine(_dir, "sub", "wall.xml"));

            Assert.True(repository.Save(new WallConfig { ConfigurationName = "Outer", Spacing = 0.4 }));

            WallConfig loaded = repository.Load();
            Assert.Equal("Outer", loaded.ConfigurationName);
            Assert.Equal(0.4, loaded.Spacing);
        }

        [Fact]
        public void Load_without_file_returns_the_default_and_stores_it()
        {
            string path = Path.Combine(_dir, "wall.xml");
            var repository = RepositoryXmlBuilder<WallConfig>.Create(path).SetDefaultProvider(new DefaultWall()).Build();

            Assert.Equal("Default", repository.Load().ConfigurationName);
            // This second repository has no default provider, so reading 0.6 through it proves the
            // first Load wrote the default to the file.
            Assert.Equal(0.6, XmlFileRepository<WallConfig>.Create(path).Load().Spacing);
        }

        [Theory]
        [InlineData(AccessType.Full, true, true)]
        [InlineData(AccessType.Read, true, false)]
        [InlineData(AccessType.None, false, false)]
        public void Save_follows_the_access_mode(AccessType mode, bool result, bool written)
        {
            string path = Path.Combine(_dir, "wall.xml");
            var repository = XmlFileRepository<WallConfig>.Create(path).SetAccessor(mode);

            // Full writes and returns true. Read returns true but writes no file. None returns
            // false and writes nothing.
            Assert.Equal(result, repository.Save(new WallConfig()));
            Assert.Equal(written, File.Exists(path));
        }

        [Fact]
        public void Load_converts_a_legacy_file_to_xml()
        {
            string path = Path.Combine(_dir, "wall.xml");
            // The file holds text that isn't XML. The legacy function reads the number after the
            // semicolon with invariant culture, so 0.3 parses the same on any locale.
            File.WriteAllText(path, "legacy;0.3");
            var repository = XmlFileRepository<WallConfig>.Create(path)
                .SetLegacyDeserializeFunc(p => new WallConfig { ConfigurationName = "legacy", Spacing = double.Parse(File.ReadAllText(p).Split(';')[1], System.Globalization.CultureInfo.InvariantCulture) });

            Assert.Equal(0.3, repository.Load().Spacing);
            // A repository with no legacy function reads the name, so the first Load rewrote the
            // file as XML.
            Assert.Equal("legacy", XmlFileRepository<WallConfig>.Create(path).Load().ConfigurationName);
        }

        [Fact]
        public void Configuration_folder_lists_its_files_and_picks_the_stored_default()
        {
            Write("a.xml", "Alpha");
            Write("b.xml", "Beta");
            // Stores Beta as the default in the same folder. The listing below still holds only
            // Alpha and Beta, and OrderBy makes the comparison independent of file order.
            new DefaultConfigurationNameProvider(_dir) { ConfigurationName = "Beta" }.Persist();

            var repository = new ConfigurationFilesRepositorySimple<WallConfig>(_dir);

            Assert.Equal(new[] { "Alpha", "Beta" }, repository.GetConfigBaseInfo().Select(c => c.ConfigurationName).OrderBy(n => n));
            Assert.Equal("Beta", repository.GetDefaultConfig().Item.ConfigurationName);
            Assert.Equal(Path.Combine(_dir, "b.xml"), repository.GetDefaultConfig().FileInformation.FullName);
        }

        [Fact]
        public void Without_a_stored_default_the_first_configuration_is_the_default()
        {
            Write("a.xml", "Alpha");
            Write("b.xml", "Beta");

            // With no stored name the default is Alpha, read from a.xml.
            Assert.Equal("Alpha", new ConfigurationFilesRepositorySimple<WallConfig>(_dir).GetDefaultConfig().Item.ConfigurationName);
        }

        [Fact]
        public void Generic_repository_finds_configurations_by_name_and_by_file()
        {
            Write("a.xml", "Alpha", 0.4);
            var repository = new WallConfigRepository(_dir);

            // A name lookup returns null for an unknown name. GetConfigurationFromDisk takes the
            // file name without its extension.
            Assert.Equal(0.4, repository.GetConfiguration("Alpha").Spacing);
            Assert.Null(repository.GetConfiguration("Beta"));
            Assert.Equal("Alpha", repository.GetConfigurationFromDisk("a").ConfigurationName);
            // The empty subfolder doesn't exist, yet a default configuration still comes back
            // non-null.
            Assert.NotNull(new WallConfigRepository(Path.Combine(_dir, "empty")).GetDefaultConfiggg());
        }

        [Fact]
        public void A_file_read_by_its_full_path_is_that_file_or_nothing()
        {
            Write("a.xml", "Alpha");
            Write("b.xml", "Beta");

            Assert.Equal("Alpha", SerializedTypeProvider.GetObjectAndFileInfoFromFullPath<WallConfig>(Path.Combine(_dir, "a.xml")).Item.ConfigurationName);
            // A path with no file gives null rather than an exception.
            Assert.Null(SerializedTypeProvider.GetObjectAndFileInfoFromFullPath<WallConfig>(Path.Combine(_dir, "c.xml")));
        }

        [Fact]
        public void Directory_repository_keeps_one_file_per_item()
        {
            var repository = new XmlDirectoryRepository<WallConfig>(_dir, new XmlFullReaderFactory<WallConfig>());

            // Save names the file after the id plus .xml and returns its full path.
            Assert.Equal(Path.Combine(_dir, "w1.xml"), repository.Save("w1", new WallConfig { ConfigurationName = "One" }));
            repository.Save("w2", new WallConfig { ConfigurationName = "Two" });

            Assert.Equal("One", repository.Load("w1").ConfigurationName);
            Assert.Equal(2, repository.GetAll().Count);
            // Delete returns true once. After that, Load gives null and a second Delete returns
            // false.
            Assert.True(repository.Delete("w1"));
            Assert.Null(repository.Load("w1"));
            Assert.False(repository.Delete("w1"));
        }

        [Fact]
        public void Partial_reader_reads_and_replaces_one_element_of_a_larger_file()
        {
            string path = Path.Combine(_dir, "project.xml");
            // Stud is one element inside Project. Replacing it must keep the sibling Name element
            // untouched.
            File.WriteAllText(path, "<Project><Name>House</Name><Stud><Count>3</Count></Stud></Project>");
            var reader = new XmlPartialReader<Stud>(path, "Stud");

            Assert.Equal(3, reader.DeserializeItem().Count);
            Assert.True(reader.SerializeItem(new Stud { Count = 7 }));

            Assert.Equal(7, reader.DeserializeItem().Count);
            Assert.Contains("<Name>House</Name>", File.ReadAllText(path));
        }

        [Fact]
        public void Maybe_repository_has_no_value_until_saved()
        {
            string path = Path.Combine(_dir, "wall.xml");
            var repository = new XmlFileRepositoryWithMaybe<WallConfig>(path, new XmlFullReaderWithMaybe<WallConfig>(path));

            // Before any file exists, Get returns a Maybe without a value. After Save, Get yields
            // exactly the one saved item.
            Assert.False(repository.Get("wall").HasValue);
            repository.Save(new WallConfig { ConfigurationName = "Saved" });
            Assert.Equal("Saved", repository.Get().Single().ConfigurationName);
        }

        [Fact]
        public void Configurations_are_the_same_when_their_guids_are()
        {
            // Only the GUID decides equality: different names with the same GUID are equal, and
            // the same name with different GUIDs is not.
            Assert.Equal(new ConfigurationNameAndGuid { ConfigurationName = "A", GUID = "1" }, new ConfigurationNameAndGuid { ConfigurationName = "B", GUID = "1" });
            Assert.NotEqual(new ConfigurationNameAndGuid { ConfigurationName = "A", GUID = "1" }, new ConfigurationNameAndGuid { ConfigurationName = "A", GUID = "2" });
        }
    }
}
