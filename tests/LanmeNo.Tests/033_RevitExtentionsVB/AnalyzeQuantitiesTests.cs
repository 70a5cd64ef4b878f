using System.Data;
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

            DataSetUtilities.AddRelation(ref data, "LevelsData", "LevelsData", "Level", "ElementCountsFiltered", "Level");

            Assert.Equal(2, levels.Rows[0].GetChildRows("LevelsData").Length);
            Assert.True(counts.Constraints.Contains("LevelsData"));
            Assert.Equal("", DataSetUtilities.GetStringValue(System.DBNull.Value, ""));
        }

        [Fact]
        public void A_category_left_out_of_legends_may_still_be_counted_but_not_one_left_out_of_the_analysis()
        {
            Assert.True(MyCategories.IsCategoryAllowed(-2003200, MyCategories.CategorySetType.Categories4AnalyseData));
            Assert.False(MyCategories.IsCategoryAllowed(-2003200, MyCategories.CategorySetType.Categories4Legends));
            Assert.False(MyCategories.IsCategoryAllowed(-2000090, MyCategories.CategorySetType.Categories4AnalyseData));
            Assert.True(MyCategories.IsCategoryAllowed(-2000090, MyCategories.CategorySetType.AllCategories));
        }
    }
}
