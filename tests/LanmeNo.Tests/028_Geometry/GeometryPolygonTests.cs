/*
 * Checks GeometryPolygon's point-in-polygon test on closed outlines built from Revit curves. One
 * outline has straight sides and the other has an arc. Each outline is wrapped once, and then the
 * points on either side of its boundary are tested. The arched outline is built both from a curve
 * list and from Edge objects, and both forms must give the same answer.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using Xunit;

namespace LanmeNo.Tests.Geometry
{
    public class GeometryPolygonTests
    {
        [Fact]
        public void Point_right_of_a_diamond_is_outside_and_its_centre_inside()
        {
            // The diamond's corners are (0,2), (2,0), (4,2) and (2,4), so it is the set |x-2| +
            // |y-2| <= 2.
            XYZ[] c = { new XYZ(0, 2, 0), new XYZ(2, 0, 0), new XYZ(4, 2, 0), new XYZ(2, 4, 0) };
            // The index (i + 1) % 4 makes the last side run from corner 3 back to corner 0, which
            // closes the loop.
            var polygon = new GeometryPolygon(Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(c[i], c[(i + 1) % 4])).ToList(), null, null);

            Assert.False(polygon.IsPointInPolygon(new XYZ(5, 1, 0)));
            // (5, 2) sits level with the corner at (4, 2), so the boundary passes through a vertex
            // on that line and the point must still come out outside.
            Assert.False(polygon.IsPointInPolygon(new XYZ(5, 2, 0)));
            Assert.True(polygon.IsPointInPolygon(new XYZ(2, 2, 0)));
            // |3-2| + |1.5-2| = 1.5 < 2, so (3, 1.5) is inside even though it is off the centre.
            Assert.True(polygon.IsPointInPolygon(new XYZ(3, 1.5, 0)));
        }

        [Fact]
        public void Point_in_the_bulge_of_an_arched_outline_is_inside()
        {
            var curves = new List<Curve>
            {
                Line.CreateBound(new XYZ(0, 0, 0), new XYZ(4, 0, 0)),
                Line.CreateBound(new XYZ(4, 0, 0), new XYZ(4, 2, 0)),
                Arc.Create(new XYZ(4, 2, 0), new XYZ(0, 2, 0), new XYZ(2, 4, 0)),
                Line.CreateBound(new XYZ(0, 2, 0), new XYZ(0, 0, 0)),
            };

            // The arc runs from (4,2) to (0,2) through (2,4), so its circle is centred at (2,2)
            // with radius 2. The point (2,3) lies above the straight part, inside the bulge.
            Assert.True(new GeometryPolygon(curves, null, null).IsPointInPolygon(new XYZ(2, 3, 0)));
            // The same outline built from Edge objects, through the four-argument constructor,
            // must give the same result.
            Assert.True(new GeometryPolygon(curves.Select(c => new Edge(c)).ToList(), null, null, null).IsPointInPolygon(new XYZ(2, 3, 0)));
        }
    }
}
