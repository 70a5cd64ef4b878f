/*
 * Checks that SolidUtilities.GetEadgesLinesAll breaks a solid's curved edges into lines. A
 * cylinder of radius 1 and height 2 is extruded from two half arcs and placed as the geometry of
 * an element in a document. The element and an application whose active document is that document
 * are then handed to the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Geometry;
using Xunit;

namespace LanmeNo.Tests.Geometry
{
    public class SolidUtilitiesTests
    {
        [Fact]
        public void Edge_lines_of_a_cylinder_run_all_round_its_two_circles()
        {
            var loop = new CurveLoop();
            // Two half arcs, from 0 to π and from π to 2π, make up the full circle of radius 1 in
            // the XY plane.
            loop.Append(Arc.Create(XYZ.Zero, 1, 0, Math.PI, XYZ.BasisX, XYZ.BasisY));
            loop.Append(Arc.Create(XYZ.Zero, 1, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY));
            Solid cylinder = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, 2);
            var doc = new Document("Project");
            // The element's geometry holds only the cylinder.
            Element element = doc.AddElement(new FamilyInstance { Geometry = new GeometryElement(new GeometryObject[] { cylinder }) });

            List<Line> lines = SolidUtilities.GetEadgesLinesAll(new UIApplication { ActiveUIDocument = new UIDocument(doc) }, element);

            // The circles at the bottom and the top, each of length 2 * pi, as chords.
            Assert.Equal(4 * Math.PI, lines.Where(l => Math.Abs(l.GetEndPoint(0).Z - l.GetEndPoint(1).Z) < 1e-9).Sum(l => l.Length), 1);
        }
    }
}
