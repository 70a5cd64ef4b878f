/*
 * Tests how ElementFilter matches ElementInfo records against ElementFilterInfo criteria. It also
 * covers the filter folder built from an element's own values, and ElementInfo equality in a set.
 * A criterion left unset takes no part in a match, while emptyDataString matches a value the
 * element lacks or holds as empty text.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.ElementsFilter;
using LanmeNo.Revit.Extentions.VB;
using ElementFilter = LanmeNo.Revit.Extentions.ElementsFilter.ElementFilter;
using Xunit;
using Parameter = Autodesk.Revit.DB.Parameter;

namespace LanmeNo.Tests.RevitExtentionsVB
{
    public class ElementFilterTests
    {
        [Fact]
        public void An_element_passes_when_any_filter_matches_it_and_an_empty_filter_value_matches_a_missing_one()
        {
            var doc = new Document("Filter");
            var wall = doc.AddElement(new Wall { Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls) });
            var info = new ElementInfo(wall);

            var byCategory = new ElementFilterInfo { CategoryId = (int)BuiltInCategory.OST_Walls };
            var byOtherCategory = new ElementFilterInfo { CategoryId = (int)BuiltInCategory.OST_Doors };
            var withoutMark = new ElementFilterInfo { Mark = ElementFilter.emptyDataString };
            var withMark = new ElementFilterInfo { Mark = "W1" };
            // The category matches but the id is one past the wall's, and the id alone is enough
            // to reject the element.
            var byOtherId = new ElementFilterInfo { Id = (wall.Id.Value + 1).ToString(), CategoryId = (int)BuiltInCategory.OST_Walls };

            Assert.True(ElementFilter.MatchElement(info, byCategory));
            Assert.False(ElementFilter.MatchElement(info, byOtherCategory));
            Assert.True(ElementFilter.MatchElement(info, withoutMark));
            Assert.False(ElementFilter.MatchElement(info, withMark));
            Assert.False(ElementFilter.MatchElement(info, byOtherId));

            // A list passes when any one of its filters matches.
            Assert.True(ElementFilter.MatchElement(info, new List<ElementFilterInfo> { byOtherCategory, withoutMark }));
            Assert.False(ElementFilter.MatchElement(info, new List<ElementFilterInfo> { byOtherCategory, withMark }));
            // A null filter list admits the element.
            Assert.True(ElementFilter.MatchElement(info, (IEnumerable<ElementFilterInfo>)null));
        }

        [Fact]
        public void An_element_with_an_empty_mark_falls_in_its_own_empty_value_folder()
        {
            var doc = new Document("Filter");
            var wall = doc.AddElement(new Wall { Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls) });
            // The Mark parameter exists and holds an empty string; it is not missing.
            wall.AddParameter(new Parameter(new InternalDefinition("Mark", SpecTypeId.String.Text, BuiltInParameter.ALL_MODEL_MARK), StorageType.String)).Set("");
            var info = new ElementInfo(wall);

            var folder = ElementFilter.GetElementFilterFromElementInfo(info, new[] { "Mark" });

            // The empty mark is stored in the folder as emptyDataString, and that folder then
            // matches the same element.
            Assert.Equal(ElementFilter.emptyDataString, folder.Mark);
            Assert.True(ElementFilter.MatchElement(info, folder));
        }

        [Fact]
        public void Records_of_different_elements_built_without_full_data_stay_apart_in_a_set()
        {
            var doc = new Document("Records");
            var first = doc.AddElement(new Wall());
            var second = doc.AddElement(new Wall());

            // The two walls stay distinct, while the repeated record for the first wall collapses
            // into its earlier one.
            var records = new HashSet<ElementInfo> { new ElementInfo(first, false), new ElementInfo(second, false), new ElementInfo(first, false) };

            Assert.Equal(2, records.Count);
        }
    }
}
