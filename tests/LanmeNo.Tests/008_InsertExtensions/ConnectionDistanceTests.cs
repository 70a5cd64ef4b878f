using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Model.Connection;
using Xunit;

namespace LanmeNo.Tests.InsertExtensions
{
    /// <summary>
    /// The distance a detail writes to the element it connects to, when that element (in a linked
    /// model) has no faces: it is measured to the element's location line in the element's own model.
    /// </summary>
    public class ConnectionDistanceTests
    {
        [Fact]
        public void A_faceless_linked_element_is_measured_from_the_point_in_its_own_model()
        {
            var doc = new Document("Link");
            var pipe = doc.AddElement(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
            pipe.Category = Category.GetCategory(doc, BuiltInCategory.OST_PipeCurves);
            // The link is placed 10 ft up: the point 13 ft up in the main model is 3 ft above the pipe.
            var link = Transform.CreateTranslation(new XYZ(0, 0, 10));

            var distance = ConnectionToElement.GetClosestDistanceToFace(new XYZ(5, 0, 13), -XYZ.BasisZ, pipe, link);

            Assert.Equal(3.0, distance, 6);
        }
    }
}
