/*
 * Checks that RebarImageSetter puts an ImageType named after the file into the document and points
 * the bar's image parameter at it. Setting the same file a second time reuses that image type, so
 * only one exists.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.WorkshopDrawings.Image;
using Xunit;

namespace LanmeNo.Tests.WorkshopDrawings
{
    public class RebarImageSetterTests
    {
        [Fact]
        public void A_saved_image_is_linked_to_the_bar_once_and_reused_when_saved_again()
        {
            var doc = new Document("Bars");
            var bar = doc.AddElement(new Rebar());
            // The bar gets the REBAR_ELEM_IMAGE parameter by hand as an element id parameter,
            // which Set fills with the image type's id.
            bar.AddParameter(new Parameter(new InternalDefinition("Image", SpecTypeId.Reference.Image, BuiltInParameter.REBAR_ELEM_IMAGE), StorageType.ElementId));
            var file = Path.Combine(Path.GetTempPath(), "PELRELIA-A-1.png");
            // One byte is enough, because the test checks the name and the id, not the picture.
            File.WriteAllBytes(file, new byte[] { 0 });
            try
            {
                RebarImageSetter.Set(bar, file);
                RebarImageSetter.Set(bar, file);

                var imageType = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(ImageType)).Cast<ImageType>());
                Assert.Equal("PELRELIA-A-1.png", imageType.Name);
                Assert.Equal(imageType.Id, bar.get_Parameter(BuiltInParameter.REBAR_ELEM_IMAGE).AsElementId());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
