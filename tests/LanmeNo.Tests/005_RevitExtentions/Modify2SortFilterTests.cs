/*
 * Checks how a saved row filter, a list of name/value pairs, decides whether an element passes. A
 * pair may name a grouping field held on ElementInfoCS, such as Level, or a parameter of the
 * element itself, and every pair has to match.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class Modify2SortFilterTests
    {
        [Fact]
        public void A_saved_tree_filter_keeps_the_elements_whose_grouping_fields_and_parameters_hold_its_values()
        {
            var doc = new Document("Modify");
            var wall = doc.AddElement(new Wall());
            wall.AddParameter(new Parameter(new InternalDefinition("Comments", SpecTypeId.String.Text), StorageType.String)).Set("outer");
            var other = doc.AddElement(new Wall());
            var filter = new SortFilterSerialization2 { RowFilter = new List<KeyValue> { new KeyValue("Level", "L1"), new KeyValue("Comments", "outer") } };

            Assert.True(filter.CheckElement(new ElementInfoCS(wall) { Level = "L1" }));
            Assert.False(filter.CheckElement(new ElementInfoCS(wall) { Level = "L2" }));
            // The second wall has no Comments parameter, so it fails even though its Level
            // matches.
            Assert.False(filter.CheckElement(new ElementInfoCS(other) { Level = "L1" }));

            // An empty value matches an element that lacks the parameter, but not one where the
            // parameter holds outer.
            var emptyValue = new SortFilterSerialization2 { RowFilter = new List<KeyValue> { new KeyValue("Comments", "") } };
            Assert.True(emptyValue.CheckElement(new ElementInfoCS(other)));
            Assert.False(emptyValue.CheckElement(new ElementInfoCS(wall)));
        }
    }
}
