/*
 * Covers several pieces around interference checks and project data. One is project data stored as
 * XML in extensible storage on the project information element and read back as a table. Another
 * is a family type name search. The two interference fill managers turn elements grouped by space
 * and category into a selected list and an element-to-space map, both returned through ref
 * parameters; the map starts as null, so the call has to create it. The last is an interference
 * run for an element made of several solids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.ExtensibleStorageUtils;
using LanmeNo.Revit.Extentions.Common.Persistence;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Revit.Extentions.Utilities.InterferenceCheckUtilitiesSelectionMethods;
using LanmeNo.Utilities.SerializationUtils;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class ProjectDataAndSearchTests
    {
        [Fact]
        public void Project_data_stored_on_the_project_information_is_read_back_as_its_main_table()
        {
            // Serialize itself goes through a path that names WinForms (its error box), so the data
            // is stored here the way Serialize stores it.
            var doc = new Document("Project");
            var info = doc.AddElement(new ProjectInfo());
            var guid = Guid.NewGuid();
            // The DataSet, table and column names come from ProjectInfoPersistence's own
            // constants, so InitData reads back under the same names used here.
            var stored = new DataSet(ProjectInfoPersistence.DataSet_Name);
            var table = stored.Tables.Add(ProjectInfoPersistence.Main_TableName);
            table.Columns.Add(ProjectInfoPersistence.Code_FieldName);
            table.Columns.Add(ProjectInfoPersistence.Value_FieldName);
            table.Rows.Add("uid-2", "b");
            var schema = SchemaUtils.GetOrCreateSchema("RadiatorData", guid, "Data", "test");
            // Writing the entity happens inside a started transaction, as Revit requires for model
            // changes.
            new Transaction(doc, "Store").Start();
            SchemaUtils.SetSchemaEntity(schema, info, "Data", Serializer.SerializeXml(stored));

            var persistence = new ProjectInfoPersistence();
            // InitData is given the same schema name, guid, field name and last argument that were
            // used to store the XML.
            persistence.InitData(doc, "RadiatorData", guid, "Data", "test");

            DataTable read = persistence.GetDataTableMain();
            Assert.Single(read.Rows);
            Assert.Equal("b", read.Rows[0][ProjectInfoPersistence.Value_FieldName]);
        }

        [Fact]
        public void A_type_name_search_returns_the_matching_types_of_the_given_families()
        {
            var doc = new Document("Project");
            var family = doc.AddElement(new Family { Name = "Door" });
            var single = doc.AddElement(new FamilySymbol { Name = "Single-Door", Family = family });
            doc.AddElement(new FamilySymbol { Name = "Double", Family = family });
            // The request names its search type and condition by the localized combo-box captions
            // read from the search assembly's resources.
            var asm = typeof(MSearchManager).Assembly;
            var request = new MSearchRequestManager
            {
                SearchText = "door",
                SearchType = Localization.GetString(asm, "comboBoxItemSearchControlSearchFamilyTypeName"),
                SearchCondition = Localization.GetString(asm, "comboBoxItemSearchContains")
            };

            // Only types of the listed family are searched. Finding Single-Door for the text door
            // shows the contains match ignores case, while Double has no door in its name.
            var found = new MSearchManager(new HashSet<ElementId> { family.Id }, request, null, doc).Search();

            Assert.Equal(new[] { single.Id }, found);
        }

        [Fact]
        public void Several_selected_elements_of_one_category_are_taken_as_they_are_and_mapped_to_their_space()
        {
            var doc = new Document("Project");
            var a = doc.AddElement(new FamilyInstance());
            var b = doc.AddElement(new FamilyInstance());
            // The outer key is a space id (7 here) and the inner key a category id; both elements
            // sit under sprinklers in space 7.
            var byCategory = new Dictionary<long, Dictionary<long, List<Element>>>
            {
                [7] = new Dictionary<long, List<Element>> { [(long)BuiltInCategory.OST_Sprinklers] = new List<Element> { a, b } }
            };
            var selected = new List<Element>();
            Dictionary<long, long> elementSpace = null;

            // The space dictionary is empty, yet both elements are taken in order and mapped to 7,
            // so the outer key alone supplies the space.
            new StandartInterferenceElementFillManager().FillSpatialElementCategoriesList(byCategory, new Dictionary<long, SpatialElement>(), ref selected, ref elementSpace, doc);

            Assert.Equal(new Element[] { a, b }, selected);
            Assert.Equal(7, elementSpace[a.Id.Value]);
            Assert.Equal(7, elementSpace[b.Id.Value]);
        }

        [Fact]
        public void An_element_inside_two_overlapping_spaces_is_selected_once()
        {
            var doc = new Document("Project");
            var first = doc.AddElement(new Autodesk.Revit.DB.Mechanical.Space { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 0), Max = new XYZ(10, 10, 3) } });
            var second = doc.AddElement(new Autodesk.Revit.DB.Mechanical.Space { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(5, 0, 0), Max = new XYZ(15, 10, 3) } });
            // The terminal spans x 6 to 7, which lies inside both spaces; they overlap from x 5 to
            // 10.
            var terminal = doc.AddElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_DuctTerminal),
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(6, 1, 1), Max = new XYZ(7, 2, 2) } });
            // Both spaces start with empty category groups, so the terminal is not handed in and
            // has to be found inside the spaces by its category.
            var byCategory = new Dictionary<long, Dictionary<long, List<Element>>>
            {
                [first.Id.Value] = new Dictionary<long, List<Element>>(),
                [second.Id.Value] = new Dictionary<long, List<Element>>()
            };
            var spaces = new Dictionary<long, SpatialElement> { [first.Id.Value] = first, [second.Id.Value] = second };
            var selected = new List<Element>();
            Dictionary<long, long> elementSpace = null;
            var manager = new SystemInterferenceElementFillManager
            {
                categoryId = new List<long> { (long)BuiltInCategory.OST_DuctTerminal },
                categoryIdSprinkler = new List<long> { (long)BuiltInCategory.OST_Sprinklers },
                categoryIdConnected = new List<long>()
            };

            manager.FillSpatialElementCategoriesList(byCategory, spaces, ref selected, ref elementSpace, doc);

            Assert.Equal(new Element[] { terminal }, selected);
            // The terminal is selected once and mapped to the first space, not the second.
            Assert.Equal(first.Id.Value, elementSpace[terminal.Id.Value]);
        }

        [Fact]
        public void An_element_of_two_solids_finds_what_meets_either_solid()
        {
            var doc = new Document("Project");
            // Two unit cubes five units apart along X. Each nearby element's box overlaps just one
            // cube, by half a unit.
            var one = CncWood.ExportModel.Box(new XYZ(0, 0, 0), new XYZ(1, 1, 1));
            var two = CncWood.ExportModel.Box(new XYZ(5, 0, 0), new XYZ(6, 1, 1));
            var instance = doc.AddElement(new FamilyInstance { Geometry = new GeometryElement(new GeometryObject[] { one.First(), two.First() }) });
            var nearOne = doc.AddElement(new FamilyInstance { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0.5, 0, 0), Max = new XYZ(1.5, 1, 1) } });
            var nearTwo = doc.AddElement(new FamilyInstance { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(5.5, 0, 0), Max = new XYZ(6.5, 1, 1) } });
            List<Element> found = null;

            // The instance maps to space 7, whose candidate list holds both nearby elements.
            // Finding both shows that each solid is tested, not only the first.
            new Revit.Extentions.Common.InterferenceCheck.WithTable.SprinklerInterferenceRun().RunInterferenceCheckForElement(instance, ref found,
                new Dictionary<long, long> { [instance.Id.Value] = 7 },
                new Dictionary<long, List<ElementId>> { [7] = new List<ElementId> { nearOne.Id, nearTwo.Id } });

            Assert.Equal(new Element[] { nearOne, nearTwo }, found);
        }
    }
}
