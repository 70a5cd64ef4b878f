/*
 * Tests two behaviours on documents built in memory with levels, walls and views. The first is
 * element isolation in the active view. The second is DynamicSectionBox fitting a 3D view's
 * section box to levels. Besides the box heights, the tests check that no transaction is left open
 * after the section box call.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.VB;
using Xunit;

namespace LanmeNo.Tests.RevitExtentionsVB
{
    public class ActiveViewTests
    {
        [Fact]
        public void Isolating_hides_the_other_elements_and_keeps_the_chosen_ones_in_the_callers_list()
        {
            var doc = new Document("Isolate");
            var view = doc.AddElement(new View());
            doc.ActiveView = view;
            var chosen = doc.AddElement(new Wall());
            var other = doc.AddElement(new Wall());
            var elements = new List<Element> { chosen };

            using (var transaction = new Transaction(doc))
            {
                transaction.Start();
                new ElementVisibilityControler(new UIDocument(doc)).IsolateElements(elements);
                transaction.Commit();
            }

            // The caller's list must still hold just the chosen wall afterwards, while the other
            // wall is hidden in the view.
            Assert.Equal(new Element[] { chosen }, elements);
            Assert.True(other.IsHidden(view));
            Assert.False(chosen.IsHidden(view));
        }

        [Fact]
        public void With_no_level_in_the_selection_the_section_box_runs_up_from_the_lowest_level_of_the_document()
        {
            var doc = new Document("Box");
            foreach (var elevation in new[] { 10.0, 20.0, 0.0 })
                doc.AddElement(new Level { Name = "L" + elevation, ProjectElevation = elevation });
            var view = doc.AddElement(new View3D());
            view.SetSectionBox(new BoundingBoxXYZ { Min = new XYZ(-5, -5, -50), Max = new XYZ(5, 5, 50) });
            doc.ActiveView = view;

            DynamicSectionBox.BoxLevelsWithSelectedElements(new UIDocument(doc), null, new List<ElementInfo>());

            // With no level in the selection, the original -50 to 50 box is replaced. Its bottom
            // goes to 2 below the lowest level at 0, and its top goes to 98.
            Assert.Equal(-2.0, view.GetSectionBox().Min.Z, 6);
            Assert.Equal(98.0, view.GetSectionBox().Max.Z, 6);
            Assert.False(doc.IsModifiable);
        }

        [Fact]
        public void Narrowing_the_section_box_of_a_document_without_levels_leaves_no_transaction_open()
        {
            var doc = new Document("No levels");
            var view = doc.AddElement(new View3D());
            view.SetSectionBox(new BoundingBoxXYZ { Min = new XYZ(-5, -5, -50), Max = new XYZ(5, 5, 50) });
            doc.ActiveView = view;

            // Even with no level to work from, the call must not leave the document modifiable.
            DynamicSectionBox.BoxLevelsWithSelectedElements(new UIDocument(doc), null, new List<ElementInfo>());

            Assert.False(doc.IsModifiable);
        }
    }
}
