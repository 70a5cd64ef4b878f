/*
 * Builds one beam, either from a side outline or from an extrusion, and parses it with the cut
 * parser chain. It wraps the result in an RCSModel and checks the "name := value" lines that
 * FillCommands leaves in Commands.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.RCS;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using LanmeNo.Tests.GeometryAnalyzer;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// The Randek RCS command file of one beam (10 ft long along X, 0.5 ft wide, 1 ft high) as 004's
    /// machine chain parses it: its size and end cuts, a mill command for each lap, in millimetres and degrees.
    /// </summary>
    public class RandekRcsTests
    {
        /// <summary>
        /// Extrudes the X-Z outline into a test beam in a fresh document and parses it with the
        /// identity transform. The container is returned as well, because RCSModel takes it.
        /// </summary>
        private static (IParsedBeamWithCuts, DocumentContainer) Parsed(params (double X, double Z)[] profile)
        {
            var doc = new Document("Beams");
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) });
            return (new BeamParserForCutsHundegerProvider(docH).Provide().Parse(TestBeams.Beam(doc, TestBeams.SideProfile(profile)), Transform.Identity), docH);
        }

        [Fact]
        public void A_notched_beam_is_written_as_its_size_its_end_cuts_and_a_mill_for_the_notch()
        {
            // The outline goes round a 1 ft high section with a notch cut down from the top: 1 ft
            // long (x from 4 to 5) and 0.25 ft deep.
            var (parsed, docH) = Parsed((0, -0.5), (10, -0.5), (10, 0.5), (5, 0.5), (5, 0.25), (4, 0.25), (4, 0.5), (0, 0.5));
            var model = new RCSModel(parsed, docH);

            model.FillCommands("W1-S3", null);

            // Each value is feet times 304.8. The notch gives mill length 304.8 and depth 76.2,
            // and the left, mill and right lengths add up to the beam length: 1371.6 + 304.8 +
            // 1371.6 = 3048.
            Assert.Equal(new[]
            {
                "fdtHeader := W1-S3", "fdtNr_Of_Pieces_To_Cut := 1", "fdtLength := 3048", "fdtWidth := 152.4", "fdtHeight := 304.8",
                "fdtLeftCutAngle := 90", "fdtLeftCutBevel := 90", "fdtRightCutAngle := 90", "fdtRightCutBevel := 90",
                "fdtLeftMillLength := 1371.6", "fdtMillLength := 304.8", "fdtRightMillLength := 1371.6", "fdtMillDepth := 76.2",
                "fdtMillAngle := 90", "fdtMillCenterline := 1524",
            }, model.Commands);
        }

        [Fact]
        public void Bevelled_ends_that_mirror_each_other_are_written_with_the_same_bevel()
        {
            var doc = new Document("Beams");
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) });
            var parser = (BeamParserForCuts)new BeamParserForCutsHundegerProvider(docH).Provide();
            // The cast reaches the concrete parser so its cuts parser can be replaced with the RCS
            // one before parsing.
            parser.CutsParser = RCSCutsParserNew.CreateRCSCutsParser(docH);
            // A trapezoid in X-Y, 0.5 ft wide and extruded 1 ft along Z; each end slants 0.5 ft
            // along X across the width, one mirroring the other.
            var model = new RCSModel(parser.Parse(TestBeams.Beam(doc, GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { TestBeams.Loop(new[] { new XYZ(0, -0.25, -0.5), new XYZ(10, -0.25, -0.5), new XYZ(9.5, 0.25, -0.5), new XYZ(0.5, 0.25, -0.5) }) }, XYZ.BasisZ, 1)), Transform.Identity), docH);

            model.FillCommands("W1-S4", null);

            var left = Assert.Single(model.Commands, c => c.StartsWith("fdtLeftCutBevel"));
            // Single fails on a missing or repeated line, so renaming the left line must give
            // exactly the right one.
            Assert.Equal(left.Replace("Left", "Right"), Assert.Single(model.Commands, c => c.StartsWith("fdtRightCutBevel")));
        }
    }
}
