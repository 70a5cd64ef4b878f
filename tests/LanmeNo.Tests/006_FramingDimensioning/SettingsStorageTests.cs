/*
 * Checks how measure configurations and dimension groups are persisted. Configurations are saved
 * as files in a folder and read back by name, and a reader for shop drawings adds a rebar rule
 * when one is missing. Old XML for a dimension group still loads, and dimension groups are stored
 * on a view element, then read, listed and deleted by id. Configuration builds one fixed
 * configuration with non-default values, so a round trip shows which values survive. Each test
 * instance works in its own temporary folder, which Dispose removes.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels;
using LanmeNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using LanmeNo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions;
using Xunit;

namespace LanmeNo.Tests.FramingDimensioning
{
    /// <summary>
    /// xUnit calls Dispose after each test, which removes the folder that test wrote into.
    /// </summary>
    public class SettingsStorageTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps the folders of different tests apart.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lanmeno-sdim-" + Guid.NewGuid());

        public void Dispose()
        {
            // Directory.Delete throws on a missing folder, hence the check; passing true deletes
            // its files and subfolders too.
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The walls rule differs from the defaults in its horizontal tab, grouping, joining, near
        /// categories and tags, and the rebar rule differs in HideInView. The settings change the
        /// base offset and the total dimensions.
        /// </summary>
        private static MeasureConfiguration Configuration(string name)
        {
            var walls = new MeasureRule { Category = (long)BuiltInCategory.OST_Walls, GroupId = 0, DisplayName = "Walls 1" };
            var horizontalTab = walls.MeasureDetails.Single(d => d.ViewType == ElementViewType.Horizontal);
            horizontalTab.HorizontalDetails.Measure = true;
            horizontalTab.HorizontalDetails.MeasurementsSide = MeasureSide.Left | MeasureSide.Right;
            horizontalTab.HorizontalDetails.HorizontalDimensionSide = VerticalDirection.TopByMeasure;
            horizontalTab.Grouping.DimensionGroups.Add(new SelectionDisplayModel { SelectedModel = new DisplayModel("2", "Type") });
            walls.CommonDetails.JoinMeasures = true;
            walls.MeasureNearDetails.VerticalDetails.SearchForNearCategories.Add(BuiltInCategory.OST_Grids);
            walls.GeneralTextNoteSettings.TextNoteSettings.CreateTags = true;

            var rebar = new RebarMeasureRule { Category = (long)BuiltInCategory.OST_Rebar };
            rebar.RebarCommonSettings.HideInView = true;

            var configuration = new MeasureConfiguration { Name = name };
            configuration.Rules.Add(walls);
            configuration.Rules.Add(rebar);
            configuration.Settings.HorizontalDimensionBaseOffset = 2.5;
            configuration.Settings.TotalMeasureDetails.MeasureDiagonalTotal = true;
            configuration.Settings.TotalMeasureDetails.VerticalTotalDimensionSide = HorizontalDirection.Left;
            return configuration;
        }

        /// <summary>
        /// The file is found again by the configuration's Name, and the IDs of the configuration
        /// and its first rule come back unchanged. GetRules keeps the save order, walls first.
        /// </summary>
        [Fact]
        public void Configuration_saved_in_the_folder_repository_reads_back_with_its_rules_and_settings()
        {
            var repository = new ConfigurationFileRepository<MeasureConfiguration>(_dir);
            var saved = Configuration("Assembly views");

            repository.Save(saved);
            var loaded = repository.Get("Assembly views");

            Assert.True(loaded.HasValue);
            var configuration = loaded.Value;
            Assert.Equal(saved.ID, configuration.ID);
            Assert.Equal(2.5, configuration.Settings.HorizontalDimensionBaseOffset);
            Assert.True(configuration.Settings.TotalMeasureDetails.MeasureDiagonalTotal);
            Assert.Equal(HorizontalDirection.Left, configuration.Settings.TotalMeasureDetails.VerticalTotalDimensionSide);

            var walls = configuration.GetRules()[0];
            Assert.Equal(saved.Rules[0].ID, walls.ID);
            Assert.Equal("Walls 1", walls.DisplayName);
            var horizontal = walls.MeasureDetails.Single(d => d.ViewType == ElementViewType.Horizontal);
            Assert.True(horizontal.HorizontalDetails.Measure);
            Assert.Equal(MeasureSide.Left | MeasureSide.Right, horizontal.HorizontalDetails.MeasurementsSide);
            Assert.Equal(VerticalDirection.TopByMeasure, horizontal.HorizontalDetails.HorizontalDimensionSide);
            Assert.Equal("2", horizontal.Grouping.DimensionGroups.Single().SelectedModel.Id);
            Assert.True(walls.CommonDetails.JoinMeasures);
            Assert.Equal(BuiltInCategory.OST_Grids, walls.MeasureNearDetails.VerticalDetails.SearchForNearCategories.Single());
            Assert.True(walls.GeneralTextNoteSettings.TextNoteSettings.CreateTags);
            // Configuration never sets this group, so the diagonal tab's default length sides must
            // also come back as Left and Right.
            Assert.Equal(MeasureSide.Left | MeasureSide.Right,
                walls.MeasureDetails.Single(d => d.ViewType == ElementViewType.Diagonal).LengthDetails.MeasurementsSide);

            // The rebar rule comes back as its own subtype, not as a plain MeasureRule.
            var rebar = Assert.IsType<RebarMeasureRule>(configuration.GetRules()[1]);
            Assert.True(rebar.RebarCommonSettings.HideInView);
        }

        /// <summary>
        /// Saved with only a walls rule; reading through SmartDimensionConfigurationRepository
        /// yields exactly one rebar rule, added while loading.
        /// </summary>
        [Fact]
        public void A_configuration_without_a_rebar_rule_is_read_for_the_shop_drawings_with_one()
        {
            var saved = new MeasureConfiguration { Name = "Walls only" };
            saved.Rules.Add(new MeasureRule { Category = (long)BuiltInCategory.OST_Walls });
            new ConfigurationFileRepository<MeasureConfiguration>(_dir).Save(saved);

            var loaded = new SmartDimensionConfigurationRepository(_dir, new Document()).Get("Walls only").Value;

            Assert.Single(loaded.Rules, r => r.Category == (long)BuiltInCategory.OST_Rebar);
        }

        /// <summary>
        /// The subfolder new does not exist before the repository is built, and listing it gives an
        /// empty result. Each configuration is kept under its Name, and Delete takes that name.
        /// </summary>
        [Fact]
        public void Folder_repository_lists_by_file_and_deletes_by_name()
        {
            var repository = new ConfigurationFileRepository<MeasureConfiguration>(Path.Combine(_dir, "new"));
            Assert.Empty(repository.Get());

            repository.Save(Configuration("A"));
            repository.Save(Configuration("B"));
            Assert.Equal(new[] { "A", "B" }, repository.Get().Select(c => c.Name).OrderBy(n => n));

            repository.Delete("A");
            Assert.False(repository.Get("A").HasValue);
            Assert.Equal("B", repository.Get().Single().Name);
        }

        /// <summary>
        /// A name with a path separator points into a subfolder missing that does not exist, so
        /// writing fails. ThrowsAny also accepts types derived from IOException, such as
        /// DirectoryNotFoundException.
        /// </summary>
        [Fact]
        public void Saving_a_configuration_whose_file_cannot_be_written_reports_the_failure()
        {
            var repository = new ConfigurationFileRepository<MeasureConfiguration>(_dir);

            Assert.ThrowsAny<IOException>(() => repository.Save(Configuration(Path.Combine("missing", "A"))));
        }

        /// <summary>
        /// The older XML lists elements as plain int items under Elements, and they must come back
        /// as ElementsInDocument with ids 7 and 9.
        /// </summary>
        [Fact]
        public void A_dimension_group_stored_in_the_older_format_keeps_its_elements()
        {
            var xml = "<DimensionGroup><ConfigName>Walls</ConfigName><Elements><int>7</int><int>9</int></Elements></DimensionGroup>";

            var group = (DimensionGroup)LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(xml, typeof(DimensionGroup), true);

            Assert.Equal(new long[] { 7, 9 }, group.ElementsInDocument.Select(e => e.ElementId));
        }

        /// <summary>
        /// The repository stores groups on the view supplied by QuickProvider and keys them by ID.
        /// Get takes the id as a string, while Delete takes the ID itself.
        /// </summary>
        [Fact]
        public void Dimension_groups_are_kept_on_the_view_and_read_back_by_id()
        {
            var doc = new Document();
            var view = doc.AddElement(new ViewPlan());
            var repository = new EntityRepository<DimensionGroup>(new QuickProvider<Element>(view), g => g.ID);
            var group = new DimensionGroup { ConfigName = "Walls", Dimensions = { 11, 12 } };

            repository.Save(group);
            repository.Save(new DimensionGroup { ConfigName = "Floors" });

            var loaded = repository.Get(group.ID.ToString());
            Assert.True(loaded.HasValue);
            Assert.Equal("Walls", loaded.Value.ConfigName);
            Assert.Equal(new long[] { 11, 12 }, loaded.Value.Dimensions);
            // Both saved groups are listed, the Floors group included.
            Assert.Equal(2, repository.Get().Count);

            repository.Delete(group.ID);
            Assert.False(repository.Get(group.ID.ToString()).HasValue);
        }

        /// <summary>
        /// Deleting a group also deletes the dimension elements it lists that are owned by the
        /// repository's view. A listed dimension owned by another view stays in the document.
        /// </summary>
        [Fact]
        public void Deleting_a_view_dimension_group_removes_its_dimensions_of_that_view_only()
        {
            var doc = new Document();
            var view = doc.AddElement(new ViewPlan());
            var otherView = doc.AddElement(new ViewPlan());
            var own = doc.AddElement(new Dimension { OwnerViewId = view.Id });
            var foreign = doc.AddElement(new Dimension { OwnerViewId = otherView.Id });
            // The schema provider is built from a schema factory named DimensionRepository and
            // passed along with the view and the ID key.
            var repository = new DimensionGroupEntityRepository(new QuickProvider<Element>(view),
                new LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.DimensionSchemaProvider(
                    new LanmeNo.Revit.FramingDimensioning.Common.Factories.SchemaFactory("DimensionRepository")),
                g => g.ID);
            var group = new DimensionGroup();
            group.Dimensions.Add(own.Id.Value);
            group.Dimensions.Add(foreign.Id.Value);
            repository.Save(group);

            repository.Delete(group.ID);

            Assert.Null(doc.GetElement(own.Id));
            Assert.NotNull(doc.GetElement(foreign.Id));
            Assert.Empty(repository.Get());
        }
    }
}
