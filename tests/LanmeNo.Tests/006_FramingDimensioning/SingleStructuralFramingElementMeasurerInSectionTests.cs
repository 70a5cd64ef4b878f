/*
 * Checks that measuring a beam's cuts in a section view still gives measurements when a machine
 * operation with no cut data comes before one that has it. The test builds a unit cube and takes
 * its +X face as the only cut face. It gives each edge of that face its own element reference and
 * places the face in the second of two top-side machine operations. It then calls the private
 * MeasureCutsSeparateFaces through reflection and expects at least one measurement back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Xunit;

namespace LanmeNo.Tests.FramingDimensioning
{
    public class SingleStructuralFramingElementMeasurerInSectionTests
    {
        [Fact]
        public void CutWithoutDataDoesNotLoseTheMeasurementsOfTheCutsAfterIt()
        {
            var doc = new Document();
            // The view looks along −Y with X to the right and Z up, so the cube's +X face is seen
            // edge-on.
            var view = doc.AddElement(new ViewSection { RightDirection = XYZ.BasisX, UpDirection = XYZ.BasisZ, ViewDirection = XYZ.BasisY.Negate() });
            var points = new List<XYZ> { XYZ.Zero, new XYZ(1, 0, 0), new XYZ(1, 1, 0), new XYZ(0, 1, 0) };
            // Point i is joined to point (i + 1) % 4, so the fourth line runs from (0,1,0) back to
            // the origin and closes the square.
            var loop = CurveLoop.Create(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Count])).ToList());
            // Extruding the unit square by 1 along Z gives a cube from z = 0 to z = 1, with
            // exactly one face whose normal is +X, at x = 1.
            var notch = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, 1);
            // First throws if no face matches, so the cube must keep a face with normal +X.
            var endFace = notch.Faces.Cast<Face>().Select(f => new FaceInfo(f)).First(f => f.N.IsAlmostEqualTo(XYZ.BasisX));
            // Every edge gets a reference to a separate new element, so each edge can be told
            // apart when measured.
            endFace.EdgesAll.ForEach(e => e.Reference = new Reference(doc.AddElement(new Element())));
            var cutInfo = new CutInfo();
            cutInfo.CutFaces.Add(endFace);
            // The plane z = 1 lies on the top of the cube, matching the TopSide position given to
            // both operations.
            var top = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 1));
            var parsedBeam = new ParsedBeamWithCutsAndReferences
            {
                ParsedBeam = new ParsedBeamWithCuts
                {
                    ParsedBeam = new ParsedBeam(null) { BP = new BoundingPlanes(null, null, top, null, top) },
                    Cuts = new List<ICut>
                    {
                        new MachineOperation { Position = CutPosition.TopSide },
                        new MachineOperation(cutInfo) { Position = CutPosition.TopSide },
                    },
                },
            };
            // The view plane is y = 0 with normal Y, which holds the cube's front face.
            var mbi = new MeasurementBoundingInfo { Planes = new MeasurementBoundingPlanes { ViewPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisY, XYZ.Zero) } };
            var rule = new ElementMeasureRule();
            // With cuts switched off in the rule, there would be no cut measurements to check.
            rule.CutsSettings.IncludeCuts = true;
            var measurer = new SingleStructuralFramingElementMeasurerInSection(
                new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) }), view, rule, null, null);

            // The method is private, so it is found by name. A rename makes GetMethod return null
            // and the Invoke call throw. The third argument holds a single entry whose face is the
            // cut face; the fourth is empty.
            var measurements = (IEnumerable<Measurement>)typeof(SingleStructuralFramingElementMeasurerInSection)
                .GetMethod("MeasureCutsSeparateFaces", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(measurer, new object[] { mbi, parsedBeam, new List<PointAndReferenceEdgeFaceInfo> { new PointAndReferenceEdgeFaceInfo { FI = endFace } }, new List<PointAndReferenceEdgeFaceInfo>() });

            // The second operation is the only one with data, so a non-empty result shows it was
            // measured after the empty one.
            Assert.NotEmpty(measurements);
        }
    }
}
