using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Analyzers;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// The outline of an opening as the WUP and BTLx exports order it: one loop from its lowest left
    /// corner, clockwise as seen in the frame (x left to right, y bottom to top).
    /// </summary>
    public class ClockwiseContourTests
    {
        private static void Near(XYZ expected, XYZ actual) => Assert.True(expected.IsAlmostEqualTo(actual, 1e-9), $"{expected} != {actual}");

        [Fact]
        public void A_counterclockwise_outline_given_out_of_order_comes_back_clockwise_from_its_lowest_left_corner()
        {
            XYZ a = new XYZ(0, 0, 0), b = new XYZ(2, 0, 0), c = new XYZ(2, 1, 0), d = new XYZ(0, 1, 0);
            var curves = new List<Curve> { Line.CreateBound(c, d), Line.CreateBound(a, b), Line.CreateBound(d, a), Line.CreateBound(b, c) };

            var loop = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(null, curves, XYZ.BasisX, XYZ.BasisY);

            Assert.Equal(4, loop.Count);
            XYZ[] expectedStarts = { a, d, c, b };
            for (int i = 0; i < 4; i++)
            {
                Near(expectedStarts[i], loop[i].GetEndPoint(0));
                Near(loop[(i + 1) % 4].GetEndPoint(0), loop[i].GetEndPoint(1));
            }
        }
    }
}
