/*
 * Tests the DataSet helpers used for quantity analysis, along with the category tables and
 * allow-lists in MyCategories. The tables are built by hand so that each result can be checked row
 * by row.
 */
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.VB;
using Xunit;

namespace LanmeNo.Tests.RevitExtentionsVB
{
    public class AnalyzeQuantitiesTests
    {
        [Fact]
        public void The_levels_relation_links_each_level_to_its_count_rows_under_a_constraint_of_its_name()
        {
            var data = new DataSet();
            var levels = data.Tables.Add("LevelsData");
            levels.Columns.Add("Level");
            levels.Rows.Add("L1");
            levels.Rows.Add("L2");
            var counts = data.Tables.Add("ElementCountsFiltered");
            counts.Columns.Add("Level");
            counts.Rows.Add("L1");
            counts.Rows.Add("L1");
            counts.Rows.Add("L2");

            // The relation and its constraint both take the name "LevelsData". LevelsData.Level is
            // the parent column and ElementCountsFiltered.Level is the child column.
            DataSetUtilities.AddRelation(ref data, "LevelsData", "LevelsData", "Level", "ElementCountsFiltered", "Level");

            // L1 has two of the three count rows as children.
            Assert.Equal(2, levels.Rows[0].GetChildRows("LevelsData").Length);
            Assert.True(counts.Constraints.Contains("LevelsData"));
            // A DBNull cell reads back as the default that was passed in.
            Assert.Equal("", DataSetUtilities.GetStringValue(System.DBNull.Value, ""));
        }

        [Fact]
        public void The_distinct_values_of_a_text_column_take_the_other_columns_from_their_first_row()
        {
            var walls = new DataTable("Walls");
            walls.Columns.Add("Level");
            walls.Columns.Add("Height", typeof(double));
            walls.Rows.Add("L1", 3.0);
            walls.Rows.Add("L1", 4.0);
            walls.Rows.Add("L2", 5.0);

            DataTable distinct = MyDataSet.GetDistinct(walls, "Level", new[] { "Height" });

            // GetDistinct keeps the first row for each Level. L1 keeps Height 3.0 and its 4.0 row
            // is dropped, while L2 keeps 5.0.
            Assert.Equal(new object[] { "L1", 3.0, "L2", 5.0 }, distinct.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
        }

        [Fact]
        public void A_row_the_target_table_refuses_stays_in_its_source_table()
        {
            var available = new DataTable("ParametersList");
            available.Columns.Add("Name");
            available.Rows.Add("Width");
            var selected = available.Clone();
            selected.PrimaryKey = new[] { selected.Columns["Name"] };
            selected.Rows.Add("Width");
            DataRow row = available.Rows[0];

            // The target's primary key already holds "Width", so the add fails. The row stays in
            // available, still in the Added state, and selected keeps its single row.
            MyDataSet.MoveDataRow(ref row, ref selected);

            Assert.Equal(DataRowState.Added, row.RowState);
            Assert.Single(available.Rows);
            Assert.Single(selected.Rows);
        }

        [Fact]
        public void The_model_category_table_still_lists_model_categories_once_the_insert_list_was_read()
        {
            var doc = new Document("Categories");
            // The insert list is read first, to show that reading it does not change the model
            // table. Walls are absent from the insert list but present in the model table.
            DataTable insert = MyCategories.GetCategories4ElementInsert(doc, false, false);
            DataTable model = MyCategories.GetModelCategoryTable(doc, false, false);

            Assert.DoesNotContain(insert.Rows.Cast<DataRow>(), r => (int)r["Id"] == (int)BuiltInCategory.OST_Walls);
            Assert.Contains(model.Rows.Cast<DataRow>(), r => (int)r["Id"] == (int)BuiltInCategory.OST_Walls);
        }

        [Fact]
        public void A_category_left_out_of_legends_may_still_be_counted_but_not_one_left_out_of_the_analysis()
        {
            // The same category id can be allowed for analysis yet refused for legends. Another id
            // is refused for analysis yet still belongs to all categories.
            Assert.True(MyCategories.IsCategoryAllowed(-2003200, MyCategories.CategorySetType.Categories4AnalyseData));
            Assert.False(MyCategories.IsCategoryAllowed(-2003200, MyCategories.CategorySetType.Categories4Legends));
            Assert.False(MyCategories.IsCategoryAllowed(-2000090, MyCategories.CategorySetType.Categories4AnalyseData));
            Assert.True(MyCategories.IsCategoryAllowed(-2000090, MyCategories.CategorySetType.AllCategories));
        }
    }
}
