/*
 * Checks three helpers: reading family, type, category, document and room names off an instance;
 * loading a family type from a family file into a model; and the KeyValue list functions for
 * adding, reading and comparing entries.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using Xunit;

namespace LanmeNo.Tests.ElementExtentions
{
    public class ElementInfoAndStorageTests
    {
        /// <summary>
        /// The Document value expected below is the file name of this path.
        /// </summary>
        private readonly Document _doc = new Document("Model") { PathName = "/models/Model.rvt" };

        [Fact]
        public void Element_information_names_the_family_type_category_and_room_of_an_instance()
        {
            var family = _doc.AddElement(new Family { Name = "Beam" });
            var type = _doc.AddElement(new FamilySymbol { Name = "400x200", Family = family });
            var room = _doc.AddElement(new Room { Number = "101" });
            // The room's number and name are read through the ROOM_NUMBER and ROOM_NAME
            // parameters, so they are set here as parameters besides the Number property.
            room.AddParameter(new Parameter(new InternalDefinition("Number", SpecTypeId.String.Text, BuiltInParameter.ROOM_NUMBER), StorageType.String)).Set("101");
            room.AddParameter(new Parameter(new InternalDefinition("Name", SpecTypeId.String.Text, BuiltInParameter.ROOM_NAME), StorageType.String)).Set("Kitchen");
            var beam = _doc.AddElement(new FamilyInstance { Category = Category.GetCategory(_doc, BuiltInCategory.OST_StructuralFraming), Room = room });
            // The family and type names come from the type given through ChangeTypeId.
            beam.ChangeTypeId(type.Id);

            var info = new ElementInfoCS(beam, true);

            Assert.Equal("Beam", info.Family);
            Assert.Equal("400x200", info.Type);
            Assert.Equal(beam.Category.Name, info.Category);
            Assert.Equal("Model.rvt", info.Document);
            Assert.Equal("101", info.RoomNumber);
            Assert.Equal("Kitchen", info.RoomName);
        }

        [Fact]
        public void A_family_type_loads_from_its_file_and_a_missing_file_gives_none()
        {
            // A real temporary file, so the path exists. It is deleted in finally whether or not
            // the asserts pass.
            var path = Path.GetTempFileName();
            try
            {
                var library = new Document("Library");
                var family = library.AddElement(new Family { Name = "Stud" });
                library.AddElement(new FamilySymbol { Name = "2x4", Family = family });
                // Registers the family under that path so that loading into _doc can find it.
                _doc.LoadableFamilies[path] = family;

                var symbol = FamilyLoaderUtilities.LoadFamilySymbolDoNotOverwriteParameters(_doc, path, "2x4");

                Assert.Equal("2x4", symbol.Name);
                // The returned type belongs to _doc, not to the library document it came from.
                Assert.Same(_doc, symbol.Document);
                // A path with no file behind it returns null rather than throwing.
                Assert.Null(FamilyLoaderUtilities.LoadFamilySymbolDoNotOverwriteParameters(_doc, path + ".missing", "2x4"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Key_values_update_the_first_entry_and_compare_one_way()
        {
            // The list starts null, and passing it by ref lets AddItem create it.
            List<KeyValue> list = null;
            KeyValue.AddItem(ref list, "Width", "100");
            KeyValue.AddItem(ref list, "Width", "200");
            KeyValue.AddItemIfBothUnique(ref list, "Width", "300");

            Assert.Equal(2, list.Count);
            Assert.Equal("200", KeyValue.GetItemValue(list, "Width"));
            // The check is one way: the single entry Width = 200 is found in the longer list, but
            // the longer list has an entry the short one lacks.
            Assert.True(KeyValue.AreValuesEquals(new List<KeyValue> { new KeyValue("Width", "200") }, list));
            Assert.False(KeyValue.AreValuesEquals(list, new List<KeyValue> { new KeyValue("Width", "200") }));
            // "yes" reads as false, while "TRUE" in upper case reads as true.
            Assert.False(KeyValue.GetItemValueAsBoolean(new List<KeyValue> { new KeyValue("Flag", "yes") }, "Flag"));
            Assert.True(KeyValue.GetItemValueAsBoolean(new List<KeyValue> { new KeyValue("Flag", "TRUE") }, "Flag"));
        }
    }
}
