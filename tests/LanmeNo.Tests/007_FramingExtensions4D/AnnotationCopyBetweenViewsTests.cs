/*
 * Checks that copying a template sheet's annotations onto another sheet adds the template's detail
 * line when Process gets true. When it gets false, the copied line is removed again while the
 * template keeps its own.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>Copying the template sheet's annotations onto an assembly sheet, as the assembly update does.</summary>
    public class AnnotationCopyBetweenViewsTests
    {
        /// <summary>
        /// Counts only line-category elements owned by the given sheet, so lines on the other sheet
        /// don't count.
        /// </summary>
        private static int LinesOn(ViewSheet sheet) =>
            new FilteredElementCollector(sheet.Document, sheet.Id).OwnedByView(sheet.Id).OfCategory(BuiltInCategory.OST_Lines).GetElementCount();

        [Fact]
        public void DetailLinesOfTheTemplateSheetAreCopiedAndRemovedAgain()
        {
            var doc = new Document();
            var template = ViewSheet.Create(doc, ElementId.InvalidElementId);
            var sheet = ViewSheet.Create(doc, ElementId.InvalidElementId);
            doc.AddElement(new DetailLine { Category = Category.GetCategory(doc, BuiltInCategory.OST_Lines), OwnerViewId = template.Id });

            // The null argument is enough for this copy. Process takes the source sheet first and
            // the target second.
            new AnnotationCopyBetweenViews(null).Process(template, sheet, true);
            Assert.Equal(1, LinesOn(sheet));

            // A second call with false on the same pair must undo the copy rather than add to it.
            new AnnotationCopyBetweenViews(null).Process(template, sheet, false);
            Assert.Equal(0, LinesOn(sheet));
            Assert.Equal(1, LinesOn(template));
        }
    }
}
