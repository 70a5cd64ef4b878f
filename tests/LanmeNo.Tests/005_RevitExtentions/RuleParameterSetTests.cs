/*
 * Checks RuleParameterSet, a list of named, typed values: a length held in Revit internal feet and
 * shown in document units, a boolean flag, and a choice from a data table. The values go out as an
 * editable grid through ToDataTable and come back through Refresh. The set is saved to a folder
 * and read back with Deserialize, which rebinds the choice to freshly built rows.
 */
using System.Data;
using System.IO;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class RuleParameterSetTests
    {
        private static Document MillimeterDocument()
        {
            var doc = new Document("Rules");
            doc.GetUnits().SetFormatOptions(SpecTypeId.Length, new FormatOptions(UnitTypeId.Millimeters));
            return doc;
        }

        /// <summary>
        /// Each row has a display Name, its position as Index and an object string built from the
        /// name, so the picked row can be recognised by that object.
        /// </summary>
        private static DataTable Materials(params string[] names)
        {
            var table = new DataTable("Materials");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Index", typeof(int));
            table.Columns.Add("Element", typeof(object));
            for (int i = 0; i < names.Length; i++) table.Rows.Add(names[i], i, "obj:" + names[i]);
            return table;
        }

        private static RuleParameterSet BuildSet(Document doc)
        {
            var set = new RuleParameterSet { CaptionWidth = 200 };
            // Width is a length of 1.0 in internal feet, and with millimeter display it shows as
            // 304.8, since one foot is 304.8 mm.
            set.AddRuleParameter(doc, "Width", "Width", SpecTypeId.Length, 1.0, "0.0", false, false);
            var flag = new RuleParameter { Name = "Group", Caption = "Group", ValueString = "False" };
            flag.SetDataType(typeof(bool));
            set.RuleParameters.Add(flag);
            // Materials are offered from a two-row table, with Brick at index 0 and Wood at index
            // 1.
            set.AddRuleParameter("Material", "Material", Materials("Brick", "Wood"), "Name", "Index", "Name", "Element");
            return set;
        }

        [Fact]
        public void Grid_edits_come_back_as_api_lengths_booleans_and_the_picked_rows_object()
        {
            var doc = MillimeterDocument();
            var set = BuildSet(doc);
            Assert.Equal("304.8", set.GetValueString("Width"));

            DataTable grid = set.ToDataTable(doc);
            // Grid rows follow the set's order: Width, Group, Material. 609.6 mm is 2 ft, and
            // index 1 picks Wood.
            grid.Rows[0]["Value"] = "609.6";
            grid.Rows[1]["Value"] = true;
            grid.Rows[2]["Value"] = 1;
            set.Refresh(grid, doc);

            Assert.Equal(2.0, set.GetLenghtValueDouble(doc, "Width", 0), 6);
            Assert.True(set.GetValueBoolean("Group"));
            Assert.Equal("obj:Wood", set.GetRuleParameter("Material").DataSource.GetObjectValueBySelectedDisplayName());
        }

        [Fact]
        public void A_saved_set_reads_back_with_its_types_and_its_choice_follows_the_name_into_rebuilt_rows()
        {
            var doc = MillimeterDocument();
            var set = BuildSet(doc);
            DataTable grid = set.ToDataTable(doc);
            grid.Rows[2]["Value"] = 1;
            set.Refresh(grid, doc);
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                set.Serialize(Path.Combine(folder, "areas"));
                var rows = new DataSet();
                // The rebuilt table puts Wood first, at index 0, so the restored choice is matched
                // by name. Its value string becomes 0, and it still yields Wood's object.
                rows.Tables.Add(Materials("Wood", "Concrete", "Brick"));

                var read = RuleParameterSet.Deserialize("areas", folder, rows, doc);

                Assert.Equal(typeof(bool), read.GetRuleParameter("Group").DataType);
                Assert.Equal("0", read.GetValueString("Material"));
                Assert.Equal("obj:Wood", read.GetRuleParameter("Material").DataSource.GetObjectValueBySelectedDisplayName());
                // A name with no saved file behind it gives null.
                Assert.Null(RuleParameterSet.Deserialize("missing", folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Missing_or_unreadable_values_give_the_default()
        {
            var set = new RuleParameterSet();
            set.AddRuleParameterDouble("Radius", "Radius", 0);
            // A comma decimal separator is accepted, so 1,5 reads as 1.5.
            set.GetRuleParameter("Radius").ValueString = "1,5";

            Assert.Equal(1.5, set.GetValueDouble1("Radius", 0));
            // Height does not exist, so the default 7 comes back. Radius holds 1,5, not a whole
            // number, so the integer read gives its default 3. A missing boolean reads as false.
            Assert.Equal(7, set.GetValueDouble("Height", 7));
            Assert.Equal(3, set.GetValueInteger("Radius", 3));
            Assert.False(set.GetValueBoolean("Height"));
        }
    }
}
