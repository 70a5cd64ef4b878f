/*
 * Tests the extensible-storage helpers against a document built in memory. They cover a generic
 * schema that stores a typed object on an element, a schema base whose data sits on a DataStorage
 * element of the document, a schema writer that stores only inside an open transaction, and the
 * copying of entities between elements. Each schema gets a fresh GUID, so no two tests share one.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensibleStorageUtils;
using LanmeNo.ElementUtils.PersistanceUtils;
using Xunit;

namespace LanmeNo.Tests.ElementUtils
{
    /// <summary>
    /// Plain object that the generic schema stores and reads back; the round-trip test checks both
    /// properties.
    /// </summary>
    public class BeamNote
    {
        public string Mark { get; set; }

        public double Length { get; set; }
    }

    public class ElementStorageTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own document and
        /// sees no elements from other tests.
        /// </summary>
        private readonly Document _doc = new Document();

        /// <summary>
        /// Each call makes a schema with a new GUID; the text arguments are passed as they stand.
        /// </summary>
        private static GeneralElementSchema<BeamNote> NewSchema() =>
            new GeneralElementSchema<BeamNote>(Guid.NewGuid(), "BeamNotes", "Notes kept on beams", "Note");

        [Fact]
        public void Info_saved_on_an_element_is_read_back()
        {
            var schema = NewSchema();
            var beam = _doc.AddElement(new FamilyInstance());
            // A new element has no info yet, so the later True can only come from SaveInfo.
            Assert.False(schema.HasInfo(beam));

            schema.SaveInfo(beam, new BeamNote { Mark = "B1", Length = 2.5 });

            Assert.True(schema.HasInfo(beam));
            var info = schema.GetInfo(beam);
            Assert.Equal("B1", info.Mark);
            Assert.Equal(2.5, info.Length);
        }

        [Fact]
        public void Saving_again_replaces_the_info_and_deleting_removes_it()
        {
            var schema = NewSchema();
            var beam = _doc.AddElement(new FamilyInstance());
            var other = _doc.AddElement(new FamilyInstance());

            schema.SaveInfo(beam, new BeamNote { Mark = "B1" });
            // The second save on the same element must replace the first: the read gives "B2", not
            // "B1".
            schema.SaveInfo(beam, new BeamNote { Mark = "B2" });
            Assert.Equal("B2", schema.GetInfo(beam).Mark);
            // An element that never had info saved gets null from GetInfo, not an exception.
            Assert.Null(schema.GetInfo(other));

            // After DeleteAllFrom, HasInfo is false and GetInfo returns null, the same as for an
            // element that never had info.
            schema.DeleteAllFrom(beam);
            Assert.False(schema.HasInfo(beam));
            Assert.Null(schema.GetInfo(beam));
        }

        [Fact]
        public void Document_data_is_kept_on_one_data_storage()
        {
            var settings = new ZaltezaSchemaBase(Guid.NewGuid(), "ProjectSettings", null, "Settings");
            var schema = settings.GetOrCreateSchema();
            // Before any DataStorage holds the schema, the single-entity lookup returns null.
            Assert.Null(settings.GetSchemaSingleDataSorageEntity(_doc));

            var storage = DataStorageUtils.GetOrCreateDataStorage(_doc, schema);
            var entity = new Entity(schema);
            entity.Set<IDictionary<string, string>>("Settings", new Dictionary<string, string> { { "unit", "mm" } });
            storage.SetEntity(entity);

            // A second GetOrCreateDataStorage call returns the same storage instead of adding
            // another one, so the document keeps one storage for the schema.
            Assert.Same(storage, DataStorageUtils.GetOrCreateDataStorage(_doc, schema));
            Assert.Equal("mm", settings.GetSchemaSingleDataSorageEntity(_doc).Get<IDictionary<string, string>>("Settings")["unit"]);
        }

        [Fact]
        public void Deleting_a_schemas_data_storages_leaves_the_others()
        {
            var schema = new ZaltezaSchemaBase(Guid.NewGuid(), "Old", null, "Data").GetOrCreateSchema();
            var holding = DataStorage.Create(_doc);
            holding.SetEntity(new Entity(schema));
            var empty = DataStorage.Create(_doc);

            // Only the storage that carries an entity of this schema is removed; the empty storage
            // is kept.
            DataStorageUtils.DeleteDataStorageElementsForSchema(_doc, schema);

            Assert.Null(_doc.GetElement(holding.Id));
            Assert.NotNull(_doc.GetElement(empty.Id));
        }

        [Fact]
        public void A_schema_field_is_written_only_while_a_transaction_is_open()
        {
            var wall = _doc.AddElement(new Wall());
            var guid = Guid.NewGuid().ToString();

            // This first call runs with no transaction open, so the read below finds no value.
            SchemaUtils.SetSchemaEntity(wall, "Mark", "W1", "WallMarks", guid);
            var schema = SchemaUtils.GetSchema(new Guid(guid));
            Assert.Null(SchemaUtils.GetEntityValueString(schema, wall, "Mark"));

            // The same call inside a started and committed transaction stores "W1".
            using (var t = new Transaction(_doc, "mark"))
            {
                t.Start();
                SchemaUtils.SetSchemaEntity(wall, "Mark", "W1", "WallMarks", guid);
                t.Commit();
            }
            Assert.Equal("W1", SchemaUtils.GetEntityValueString(schema, wall, "Mark"));
        }

        [Fact]
        public void Entities_are_copied_to_other_elements_except_excluded_schemas()
        {
            // Both schemas have a public string field named "Value", so the copied entities differ
            // only by schema.
            var kept = SchemaUtils.CreateSchemaPublicString("Kept", Guid.NewGuid(), "Value");
            var skipped = SchemaUtils.CreateSchemaPublicString("Skipped", Guid.NewGuid(), "Value");
            var source = _doc.AddElement(new FamilyInstance());
            var target = _doc.AddElement(new FamilyInstance());
            foreach (var schema in new[] { kept, skipped })
            {
                var entity = new Entity(schema);
                entity.Set("Value", schema.SchemaName);
                source.SetEntity(entity);
            }

            var entities = EntityUtils.GetAllEntities(source);
            // The exclusion list holds the skipped schema's GUID as a lower-case string.
            EntityUtils.SetEntities(target, entities, new List<string> { skipped.GUID.ToString().ToLower() });

            Assert.Equal("Kept", SchemaUtils.GetEntityValueString(kept, target, "Value"));
            // The target gets no valid entity for the excluded schema, while the kept schema's
            // value arrives.
            Assert.False(target.GetEntity(skipped).IsValid());
        }
    }
}
