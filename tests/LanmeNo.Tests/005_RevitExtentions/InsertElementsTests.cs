/*
 * Checks that GetSelectedElementsDataTable makes one row per element in the UI selection when its
 * last two arguments are null. The selection holds a duct and a pipe of different categories.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class InsertElementsTests
    {
        [Fact]
        public void With_no_category_every_selected_element_becomes_a_related_element_row()
        {
            var doc = new Document("Hangers");
            var duct = doc.AddElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_DuctCurves) });
            var pipe = doc.AddElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_PipeCurves) });
            var uiDoc = new UIDocument(doc);
            // The two selected elements have different categories, so a count of 2 shows that no
            // category narrowing takes place.
            uiDoc.Selection.SetElementIds(new List<ElementId> { duct.Id, pipe.Id });

            var table = ElementInserRules.GetSelectedElementsDataTable(uiDoc, null, null);

            Assert.Equal(2, table.Rows.Count);
        }
    }
}
