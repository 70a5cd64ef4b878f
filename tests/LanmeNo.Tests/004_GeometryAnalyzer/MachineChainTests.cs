using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// The whole Hundegger pipeline as 006 and 003 assemble it: a beam parsed, its cutouts precollected
    /// and sent down the machine chain. The beam lies along X, 10 ft long, 0.5 wide, 1 high, with a
    /// notch 0.25 deep across its top from x = 4 to x = 5.
    /// </summary>
    public class MachineChainTests
    {
        [Fact]
        public void A_notched_beam_parses_through_the_hundegger_chain_into_its_end_cuts_and_the_seat()
        {
            var doc = new Document("Beams");
            var beam = TestBeams.Beam(doc, TestBeams.SideProfile((0, -0.5), (10, -0.5), (10, 0.5), (5, 0.5), (5, 0.25), (4, 0.25), (4, 0.5), (0, 0.5)));
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) });

            var parsed = new BeamParserForCutsHundegerProvider(docH).Provide().Parse(beam, Transform.Identity);

            Assert.NotNull(parsed);
            var seat = Assert.IsType<SeatCut>(Assert.Single(parsed.Cuts, c => c is SeatCut));
            Assert.Equal(0.25, seat.CutDepth, 6);
            Assert.Equal(1, seat.CutLenght, 6);
            Assert.Equal(2, parsed.Cuts.Count(c => c.Type == CutType.Cut));
        }
    }
}
