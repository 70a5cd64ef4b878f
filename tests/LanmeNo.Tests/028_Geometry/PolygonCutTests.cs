/*
 * Checks PolygonUtil, PolygonXYZManager and AcPolygon. Profile() builds a rectangle at height 3
 * from Revit curves. The tests turn it into a polygon contour with rounded 2D vertices and into a
 * loop of lines on a plane. They also read boundary points from a room with an arc, and run
 * even-odd point-in-polygon tests in the XZ and XY planes.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Polygons.PolygonCut;
using LanmeNo.Geometry.Polygons.Polygons;
using Xunit;

namespace LanmeNo.Tests.Geometry
{
    public class PolygonCutTests
    {
        /// <summary>A 2 x 1.5 rectangle lying at height 3, as four joined lines.</summary>
        private static CurveArray Profile()
        {
            XYZ[] c = { new XYZ(0.123456, 0, 3), new XYZ(2, 0, 3), new XYZ(2, 1.5, 3), new XYZ(0.123456, 1.5, 3) };
            var array = new CurveArray();
            // (i + 1) % 4 joins the last corner back to the first, which closes the rectangle.
            for (int i = 0; i < 4; i++) array.Append(Line.CreateBound(c[i], c[(i + 1) % 4]));
            return array;
        }

        [Fact]
        public void Profile_polygon_is_one_flat_contour_of_the_rounded_corners()
        {
            Plane plane = PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, 3));

            // The translation down by 3 takes the profile from z=3 to z=0.
            Polygon polygon = PolygonUtil.GetProfilePolygon(Profile(), plane, Transform.CreateTranslation(new XYZ(0, 0, -3)));

            Assert.Equal(1, polygon.NofContours);
            Assert.False(polygon.ContourIsHole[0]);
            VertexList contour = polygon.Contour[0];
            Assert.Equal(4, contour.NofVertices);
            // The vertices keep the input order and are rounded to four decimals, so 0.123456
            // becomes 0.1235.
            Assert.Equal(new[] { (0.1235, 0.0), (2.0, 0.0), (2.0, 1.5), (0.1235, 1.5) }, contour.Vertex.Select(v => (v.X, v.Y)));
        }

        [Fact]
        public void Profile_polygon_without_curves_has_no_contour()
        {
            // Null curves give a polygon with no contours.
            Polygon polygon = PolygonUtil.GetProfilePolygon(null, PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero), Transform.Identity);

            Assert.Equal(0, polygon.NofContours);
        }

        [Fact]
        public void Edge_points_become_a_closed_loop_on_the_plane()
        {
            Plane ground = PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero);

            // Passing the ground plane z=0 puts the lines at z=0 even though the profile lies at
            // z=3.
            var lines = PolygonUtil.GetEdgeArrayPoints(Profile(), ground, Transform.Identity, null).Cast<Curve>().ToList();

            Assert.Equal(4, lines.Count);
            Assert.All(lines, l => Assert.Equal(0, l.GetEndPoint(0).Z, 9));
            // The last line ends where the first one starts, so the loop is closed.
            Assert.True(lines[3].GetEndPoint(1).IsAlmostEqualTo(lines[0].GetEndPoint(0)));
        }
    
        [Fact]
        public void Boundary_points_of_a_room_with_a_rounded_corner_stay_on_its_outline()
        {
            // A 4 x 4 room whose corner at (4, 4) is rounded with radius 2 about (2, 2).
            double r = System.Math.Sqrt(2);
            var curves = new List<Curve>
            {
                Line.CreateBound(XYZ.Zero, new XYZ(4, 0, 0)),
                Line.CreateBound(new XYZ(4, 0, 0), new XYZ(4, 2, 0)),
                Arc.Create(new XYZ(4, 2, 0), new XYZ(2, 4, 0), new XYZ(2 + r, 2 + r, 0)),
                Line.CreateBound(new XYZ(2, 4, 0), new XYZ(0, 4, 0)),
                Line.CreateBound(new XYZ(0, 4, 0), XYZ.Zero),
            };
            var room = new SpatialElement { Boundary = new List<IList<BoundarySegment>> { curves.Select(c => new BoundarySegment(c, ElementId.InvalidElementId)).ToList() } };

            List<XYZ> points = PolygonXYZManager.GetBoundryPoints(room);

            // The arc's midpoint (2+√2, 2+√2), about (3.414, 3.414), must be among the points, so
            // the arc is sampled and not just joined by its ends.
            Assert.Contains(points, p => p.IsAlmostEqualTo(new XYZ(2 + r, 2 + r, 0)));
            // No point may pass x=4 or y=4, which would mean the outline was cut wrongly at the
            // rounded corner.
            Assert.All(points, p => Assert.True(p.X <= 4 + 1e-9 && p.Y <= 4 + 1e-9, $"{p} lies outside the room"));
        }

        [Fact]
        public void Point_is_in_polygon_by_even_odd_crossings_in_its_plane()
        {
            // A 4 x 4 square standing in the XZ plane.
            var square = new AcPolygon(new List<XYZ> { XYZ.Zero, new XYZ(4, 0, 0), new XYZ(4, 0, 4), new XYZ(0, 0, 4) }, XYZ.BasisX, XYZ.BasisZ);

            Assert.True(square.IsPointInPolygon(new XYZ(1, 0, 3)));
            Assert.False(square.IsPointInPolygon(new XYZ(5, 0, 3)));
            Assert.False(square.IsPointInPolygon(new XYZ(0, 0, 2)));
            Assert.True(square.IsPointInPolygon(new XYZ(0, 0, 2), canBeOnEdge: true));
        }

        [Fact]
        public void Polygon_of_curves_counts_the_crossings_of_a_ray()
        {
            var square = new AcPolygon(IntersectionTests.Square(0, 0, 4), XYZ.BasisX, XYZ.BasisY);

            // Both flags make the test rely only on ray crossings with the curves.
            Assert.True(square.IsPointInPolygon(new XYZ(1, 1, 0), checkByIntersection: true, checkOnlyWithIntersection: true));
            Assert.False(square.IsPointInPolygon(new XYZ(-1, 1, 0), checkByIntersection: true, checkOnlyWithIntersection: true));
        }
    }
}
