using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// A framing beam 0.5 ft wide and 1 ft high along X from x = 0 to 10, built from its cross
    /// section (in the YZ plane) extruded along X, with its family frame running along the frame's
    /// Z axis as in BeamParsingTests.
    /// </summary>
    public class AlongSideCutTests
    {
        private static IParsedBeam Parse(params (double Y, double Z)[] section) => TestBeams.Parse(TestBeams.CrossSection(section));

        // The top corner on the +Y side is planed off along the whole length, 0.2 ft each way.
        private static readonly (double, double)[] Chamfered = { (-0.25, -0.5), (0.25, -0.5), (0.25, 0.3), (0.05, 0.5), (-0.25, 0.5) };

        private static List<CutInfo> Precollect(IParsedBeam parsed) => new CutsPrecollector(null).CollectPossibleCuts(parsed, parsed.Faces);

        [Fact]
        public void A_chamfer_along_the_beam_is_precollected_and_parsed_as_an_along_side_cut_from_the_top()
        {
            var parsed = Parse(Chamfered);
            var along = Assert.Single(Precollect(parsed), c => c.Type == CutType.AlongSideCut);

            Assert.Equal(CutPosition.FenceSide, along.Position);
            var cut = Assert.IsType<MachineOperation>(Assert.Single(new AlongSideCutParser().Calculate(parsed, along)));
            Assert.Equal(CutType.AlongSideCut, cut.Type);
            Assert.Equal(Math.PI / 4, cut.Angle, 6);
            // From the chamfer's top edge: 0.3 ft of top face left across, 1 ft down to the bottom.
            Assert.Equal(0.3, cut.CutDepth, 6);
            Assert.Equal(1.0, cut.CrossMeas2, 6);
            Assert.Equal(0, cut.DepthV, 6);
            Assert.IsType<MachineOperation>(cut.AlternativeCut);
        }

        [Fact]
        public void The_precollector_gives_square_ends_as_start_and_end_cuts_and_joined_cut_faces_as_one_cut()
        {
            // A rebate 0.3 ft wide and 0.2 ft deep runs along the top corner on the -Y side.
            var parsed = Parse((-0.25, -0.5), (0.25, -0.5), (0.25, 0.5), (0.05, 0.5), (0.05, 0.3), (-0.25, 0.3));
            var cuts = Precollect(parsed);

            Assert.Equal(3, cuts.Count);
            Assert.Equal(CutPosition.Left, Assert.Single(cuts, c => c.Type == CutType.StartCut).Position);
            Assert.Equal(CutPosition.Right, Assert.Single(cuts, c => c.Type == CutType.EndCut).Position);
            var rebate = Assert.Single(cuts, c => c.Type == CutType.Undifiend);
            Assert.Equal(2, rebate.CutFaces.Count);
            Assert.Equal(CutPosition.TableSide, rebate.Position);
            Assert.Same(parsed, rebate.HostSolidData);
        }

        [Fact]
        public void Two_along_side_cuts_meeting_at_a_ridge_are_grouped_into_one_combined_cut()
        {
            var parsed = Parse((-0.25, -0.5), (0.25, -0.5), (0.25, 0.25), (0, 0.5), (-0.25, 0.25));
            var cuts = Precollect(parsed).FindAll(c => c.Type == CutType.AlongSideCut)
                .SelectMany(c => new AlongSideCutParser().Calculate(parsed, c)).ToList();
            Assert.Equal(2, cuts.Count);
            var beam = new ParsedBeamWithCuts { ParsedBeam = parsed, Cuts = cuts };

            AlongSideCutParser.GroupAlongSideCuts(beam);

            var combined = Assert.IsType<MachineOperation>(Assert.Single(beam.Cuts));
            Assert.NotNull(combined.CombinedCut);
            Assert.NotEqual(combined.CutFaceSide, combined.CombinedCut.CutFaceSide);
        }
    }
}
