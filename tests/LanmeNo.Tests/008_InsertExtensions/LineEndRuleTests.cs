using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using Xunit;

namespace LanmeNo.Tests.InsertExtensions
{
    /// <summary>
    /// The end rule the connection finders use to tell whether a member meets another at one of
    /// its ends: distances are compared at four decimal places.
    /// </summary>
    public class LineEndRuleTests
    {
        [Fact]
        public void A_point_is_on_an_end_when_its_distance_rounds_to_zero_at_four_places()
        {
            var line = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));

            Assert.True(line.IsPointOnAnyEnd(new XYZ(10.00004, 0, 0)));
            Assert.True(line.IsPointOnAnyEnd(new XYZ(0, 0.00004, 0)));
            Assert.False(line.IsPointOnAnyEnd(new XYZ(10.0002, 0, 0)));
            Assert.False(line.IsPointOnAnyEnd(new XYZ(5, 0, 0)));
        }
    }
}
