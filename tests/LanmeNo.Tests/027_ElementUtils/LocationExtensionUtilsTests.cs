using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.GeometryUtils;
using Xunit;

namespace LanmeNo.Tests.ElementUtils
{
    public class LocationExtensionUtilsTests
    {
        [Fact]
        public void A_split_whose_copy_fails_leaves_the_element_its_whole_length()
        {
            // The element is in no document, so the copy of its second half cannot be made.
            var pipe = new FamilyInstance { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };

            Assert.Null(pipe.SplitElement(new XYZ(4, 0, 0)));
            Assert.Equal(10, ((LocationCurve)pipe.Location).Curve.Length, 6);
        }
    }
}
