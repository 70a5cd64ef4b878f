using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.ElementsFilter;
using LanmeNo.Revit.Extentions.VB;
using ElementFilter = LanmeNo.Revit.Extentions.ElementsFilter.ElementFilter;
using Xunit;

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
            var byOtherId = new ElementFilterInfo { Id = (wall.Id.Value + 1).ToString(), CategoryId = (int)BuiltInCategory.OST_Walls };

            Assert.True(ElementFilter.MatchElement(info, byCategory));
            Assert.False(ElementFilter.MatchElement(info, byOtherCategory));
            Assert.True(ElementFilter.MatchElement(info, withoutMark));
            Assert.False(ElementFilter.MatchElement(info, withMark));
            Assert.False(ElementFilter.MatchElement(info, byOtherId));

            Assert.True(ElementFilter.MatchElement(info, new List<ElementFilterInfo> { byOtherCategory, withoutMark }));
            Assert.False(ElementFilter.MatchElement(info, new List<ElementFilterInfo> { byOtherCategory, withMark }));
            Assert.True(ElementFilter.MatchElement(info, (IEnumerable<ElementFilterInfo>)null));
        }
    }
}
