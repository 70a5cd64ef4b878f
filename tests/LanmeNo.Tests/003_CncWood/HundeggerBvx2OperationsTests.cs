/*
 * Parses a notched 10 ft beam with the Hundegger cut parser, turns its cuts into BVX2 operations
 * through OperationsBuilder, and checks their types, numbering and the millimetre values each one
 * serializes to; a second test reads a drilling's pilot-hole value from XML and writes it back.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Tests.GeometryAnalyzer;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// The Hundegger BVX2 operations of a beam 10 ft long along X (0.5 ft wide, 1 ft high) with a notch
    /// 0.25 ft deep and 1 ft long across its top from x = 4, as 004's Hundegger chain parses it: each
    /// cut goes to its BVX operation, in order along the beam and numbered so.
    /// </summary>
    public class HundeggerBvx2OperationsTests
    {
        /// <summary>
        /// Serializes with the operation's runtime type rather than object, so the derived class's
        /// own attributes are written; the tests then search this text for single attributes.
        /// </summary>
        private static string Xml(object operation)
        {
            var writer = new StringWriter();
            new XmlSerializer(operation.GetType()).Serialize(writer, operation);
            return writer.ToString();
        }

        [Fact]
        public void The_end_cuts_become_saw_cuts_and_the_notch_a_slot_numbered_along_the_beam()
        {
            var doc = new Document("Beams");
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) });
            // The profile runs along the bottom from x 0 to 10, up the far end, then back along
            // the top, where it drops to 0.25 between x 5 and 4: that drop is the notch, 1 ft long
            // and 0.25 ft deep.
            var beam = TestBeams.Beam(doc, TestBeams.SideProfile((0, -0.5), (10, -0.5), (10, 0.5), (5, 0.5), (5, 0.25), (4, 0.25), (4, 0.5), (0, 0.5)));
            // The identity transform leaves the beam in model coordinates, so the positions
            // asserted below are measured from the beam's start at x 0.
            IParsedBeamWithCuts parsed = new BeamParserForCutsHundegerProvider(docH).Provide().Parse(beam, Transform.Identity);
            var builder = OperationsBuilder.Init(docH);

            // Build takes the configuration, the parsed beam and its cuts, and Create makes the
            // operations collection from what Build returns, so both calls are needed and in this
            // order.
            var operations = builder.Create(builder.Build(new FrameAnalyzerConfiguration(null, false) { ExportConfig = new ExportConfiguration() }, parsed.ParsedBeam, parsed.Cuts));

            Assert.Equal(new[] { typeof(SawCut212), typeof(Slot), typeof(SawCut212) }, operations.Items.Select(o => o.GetType()));
            Assert.Equal(new[] { 1, 2, 3 }, operations.Items.Cast<OperationBaseBvx>().Select(o => o.OperationNumber));
            string start = Xml(operations.Items[0]), slot = Xml(operations.Items[1]), end = Xml(operations.Items[2]);
            // The leading space keeps this from matching the end of DimensionX; at 304.8 mm per
            // foot the far end lies at 10 × 304.8 = 3048.
            Assert.Contains(" X=\"0\"", start);
            Assert.Contains(" X=\"3048\"", end);
            Assert.Contains("RotationY=\"90\" RotationZ=\"90\"", end);
            // Notch start 4 ft = 1371.6 mm, length 1 ft = 304.8 mm, depth 0.25 ft = 76.2 mm.
            Assert.Contains(" X=\"1371.6\"", slot);
            Assert.Contains("DimensionX=\"304.8\"", slot);
            Assert.Contains("Depth=\"76.2\"", slot);
        }

        [Fact]
        public void A_drilling_whose_pilot_hole_is_never_made_is_read_and_written_as_phcNever()
        {
            var drilling = (Drilling)new XmlSerializer(typeof(Drilling)).Deserialize(new StringReader("<Drilling PilotHoleCreation=\"phcNever\" />"));

            Assert.Contains("PilotHoleCreation=\"phcNever\"", Xml(drilling));
        }
    }
}
