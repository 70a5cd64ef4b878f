using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// Walking a curtain grid's outline, at a junction the walk turns into the candidate with the
    /// largest turn below a half turn, so it goes on where it can.
    /// </summary>
    public class CurtainGridContourTests
    {
        [Fact]
        public void At_a_junction_with_straight_on_and_a_left_branch_the_walk_turns_left()
        {
            var current = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(1, 0, 0));
            var straight = Line.CreateBound(new XYZ(1, 0, 0), new XYZ(2, 0, 0));
            var left = Line.CreateBound(new XYZ(1, 0, 0), new XYZ(1, 1, 0));

            var next = (Curve)typeof(CurtainGridObject)
                .GetMethod("GetNextCurve", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new CurtainGridObject(), new object[] { null, current, new List<Curve> { straight, left } });

            Assert.Same(left, next);
        }
    }
}
