/*
 * Tests GetVisibleElementsByCustomExporter for both a floor plan and a 3D active view. The host
 * document holds a link instance to a second document, one shown wall and one wall hidden in the
 * view. The result lists the linked wall, paired with its link instance, before the shown host
 * wall.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.ElementExtentions;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.BimCore
{
    public class VisibleElementsTests
    {
        [Theory]
        [InlineData(ViewType.FloorPlan)]
        [InlineData(ViewType.ThreeD)]
        public void Export_of_the_active_view_gives_its_shown_elements_with_linked_ones_paired_with_their_link(ViewType viewType)
        {
            var doc = new Document("Host");
            var linked = new Document("Link");
            var linkedWall = Add(linked, BuiltInCategory.OST_Walls);
            var link = doc.AddElement(new RevitLinkInstance { LinkDocument = linked, Category = Category.GetCategory(doc, BuiltInCategory.OST_RvtLinks) });
            var shown = Add(doc, BuiltInCategory.OST_Walls);
            var hidden = Add(doc, BuiltInCategory.OST_Walls);
            var view = doc.AddElement(new View { ViewType = viewType });
            // The hidden wall must be missing from the result.
            view.HideElements(new[] { hidden.Id });
            doc.ActiveView = view;

            // The active view is reached through the UIApplication's active UIDocument.
            var elements = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) }).GetVisibleElementsByCustomExporter();

            Assert.Equal(new[] { linkedWall, shown }, elements.Select(x => x.E));
            // A linked element carries the RevitLinkInstance it came through as its DocInst.
            Assert.Same(link, elements[0].DocInst);
            Assert.False(elements[1].IsLinkedElement);
        }
    }
}
