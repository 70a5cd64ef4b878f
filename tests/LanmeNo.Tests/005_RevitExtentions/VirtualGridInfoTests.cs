/*
 * Checks that a boolean "Calculate_Array_Distance" rule row, refreshed through its DataTable form,
 * is copied into VirtualGridInfo for both true and false.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class VirtualGridInfoTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void The_calculate_distance_row_is_stored_as_the_dialog_shows_it(bool shown)
        {
            var doc = new Document("Grid");
            var set = new RuleParameterSet();
            var row = new RuleParameter { Name = "Calculate_Array_Distance", ValueString = shown.ToString() };
            row.SetDataType(typeof(bool));
            set.RuleParameters.Add(row);
            set.Refresh(set.ToDataTable(doc), doc);

            // The flag starts at the opposite value, so the assertion shows the rule set actually
            // overwrote it.
            var info = new VirtualGridInfo { Calculate_Array_Distance = !shown };
            info.UpdateFromRuleParameters(doc, set);

            Assert.Equal(shown, info.Calculate_Array_Distance);
        }
    }
}
