/*
 * Tests several helpers. MyCSV reads a tab-separated table whose first row holds column names,
 * second row holds type names, and later rows hold data. Analizer.GetPropertyValue resolves
 * key-note values. ConfigXMLLoader is checked on a broken file, and level rows are added to a
 * DataTable. The CommonForCalculateValue formula helpers are also covered. Tests that write
 * temporary files delete them in finally blocks, so the files go even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.CalculateValue;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.KeyNotes;
using LanmeNo.Revit.Extentions.LevelSectionRowAddition;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class TableAndFormulaTests
    {
        private static string WriteTable(params string[] lines)
        {
            // A random file name keeps parallel tests from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            // Rows are joined with CRLF. The next test covers plain LF line endings.
            File.WriteAllText(path, string.Join("\r\n", lines));
            return path;
        }

        [Fact]
        public void A_tab_table_is_read_into_typed_rows_and_rows_lacking_a_required_value_are_dropped()
        {
            // The "Duct" value is quoted, and the Pipe row leaves Count empty.
            string path = WriteTable("Name\tCount\tActive", "string\tinteger\tboolean", "\"Duct\"\t3\ttrue", "Pipe\t\tfalse");
            try
            {
                // Name and Count are required, so the Pipe row is dropped for its empty Count and
                // one row remains.
                var rows = MyCSV.ReadFile(path, new List<string> { "Name", "Count" });

                var row = Assert.Single(rows);
                Assert.Equal("Duct", row["Name"]);
                // Values are converted by the type row: Count to the integer 3 and Active to the
                // boolean true. The quotes around Duct are removed.
                Assert.Equal(3, row["Count"]);
                Assert.Equal(true, row["Active"]);
                // Null is returned both when a required column is missing from the header and when
                // the file does not exist.
                Assert.Null(MyCSV.ReadFile(path, new List<string> { "Width" }));
                Assert.Null(MyCSV.ReadFile(path + ".missing"));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void A_tab_table_with_plain_line_feeds_and_a_closing_line_break_gives_just_its_rows()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            // The text ends with a line feed, and only one data row is expected, so the empty last
            // line yields no row.
            File.WriteAllText(path, "Name\tCount\nstring\tinteger\nDuct\t3\n");
            try
            {
                var row = Assert.Single(MyCSV.ReadFile(path));
                Assert.Equal("Duct", row["Name"]);
                Assert.Equal(3, row["Count"]);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void A_key_note_value_is_read_along_a_property_path_or_else_from_the_parameter_of_that_name()
        {
            var doc = new Document("Keynotes");
            var wall = doc.AddElement(new Wall { Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls) });
            wall.AddParameter(new Parameter(new InternalDefinition("Mark", SpecTypeId.String.Text), StorageType.String)).Set("W-7");

            // A dotted path is followed property by property, Category and then Name. "Mark" is
            // not a property, so it falls back to the parameter of that name. An unknown member
            // gives null.
            Assert.Equal("Walls", Analizer.GetPropertyValue(wall, "Category.Name"));
            Assert.Equal("W-7", Analizer.GetPropertyValue(wall, "Mark"));
            Assert.Null(Analizer.GetPropertyValue(wall, "Category.NoSuchMember"));
        }

        [Fact]
        public void A_key_note_file_that_fails_to_load_is_not_left_locked()
        {
            string path = WriteTable("<KeyDataFile><broken");
            try
            {
                // The second load must throw the same InvalidOperationException. A file held open
                // by the first failed load would make it fail in some other way.
                Assert.Throws<InvalidOperationException>(() => new ConfigXMLLoader().LoadXML(path));
                Assert.Throws<InvalidOperationException>(() => new ConfigXMLLoader().LoadXML(path));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void Level_rows_are_added_past_an_element_that_has_no_bounding_box()
        {
            // L0 is at elevation 0 and L1 at 10.
            var doc = new Document("Levels");
            doc.AddElement(new Level { Name = "L0", Elevation = 0 });
            doc.AddElement(new Level { Name = "L1", Elevation = 10 });
            // The method works with these two column names, the row's element and its level text.
            var table = new DataTable();
            table.Columns.Add("ElementObject", typeof(Element));
            table.Columns.Add("LevelSection", typeof(string));
            // The first element has no bounding box. The second spans z 5 to 15, crossing L1 at
            // 10.
            table.Rows.Add(doc.AddElement(new FamilyInstance()), "L0");
            table.Rows.Add(doc.AddElement(new FamilyInstance { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 5), Max = new XYZ(1, 1, 15) } }), "L0");

            LevelSectionRowAddition.AddLevelSelectionRows(ref table, new UIApplication { ActiveUIDocument = new UIDocument(doc) });

            // Exactly one row is added after the two originals, for L1. The element without a box
            // does not stop the scan.
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal("L1", table.Rows[2]["LevelSection"]);
        }

        [Fact]
        public void Formula_signs_are_escaped_and_every_kind_of_doubled_sign_is_collapsed()
        {
            string escaped = null;
            // "(a+b)" comes back with a backslash at both ends and between every pair of
            // characters.
            CommonForCalculateValue.AddDoubleSlashesForMathSignsNew("(a+b)", ref escaped);
            string formula = "a--b++c";
            // "--" collapses to "+" and "++" to "+", so "a--b++c" becomes "a+b+c".
            CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref formula);

            Assert.Equal(@"\(\a\+\b\)\", escaped);
            Assert.Equal("a+b+c", formula);
            // For strings only "+" is offered, while integers also get functions such as sqrt.
            Assert.Equal(new List<string> { "+" }, CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(StorageType.String));
            Assert.Contains("sqrt", CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType(StorageType.Integer));
        }
    }
}
