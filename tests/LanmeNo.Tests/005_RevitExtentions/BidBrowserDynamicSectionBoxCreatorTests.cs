/*
 * Checks that, for an element on the higher of two levels, the section box around it puts its
 * bottom at 109, one below that level's elevation of 110, and still has a positive height.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Common.Controls;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class BidBrowserDynamicSectionBoxCreatorTests
    {
        [Fact]
        public void Section_box_of_an_element_on_a_high_top_level_ends_above_its_bottom()
        {
            var doc = new Document("Box");
            doc.ActiveView = doc.AddElement(new View3D());
            doc.AddElement(new Level { ProjectElevation = 0 });
            var top = doc.AddElement(new Level { ProjectElevation = 110 });
            var element = doc.AddElement(new Wall { LevelId = top.Id });
            var creator = new BidBrowserDynamicSectionBoxCreator(new UIDocument(doc));
            // The transaction is started before the box is set and is never committed within the
            // test.
            new Transaction(doc, "Box").Start();

            creator.BoxLevelsWithSelectedElement(element, doc);

            var box = ((View3D)doc.ActiveView).GetSectionBox();
            Assert.Equal(109, box.Min.Z, 6);
            Assert.True(box.Max.Z > box.Min.Z);
        }
    }
}
