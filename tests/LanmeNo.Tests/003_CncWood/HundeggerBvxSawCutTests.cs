/*
 * Builds the square start and end cuts of a 10 ft beam, runs each through the BTL clean-cut parser
 * and SawCut210.CreateOperation, and checks the side, angles and distance that the serialized XML
 * holds for each end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Tests.GeometryAnalyzer;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// The Hundegger BVX saw cut written for the square ends of a beam 10 ft long, as 004's clean-cut
    /// parser finds them: each end's side, its angles in degrees and its distance in millimetres.
    /// </summary>
    public class HundeggerBvxSawCutTests
    {
        private static string Written(IParsedBeam parsed, CutPosition end, CutType type)
        {
            // The cut has no faces, only its position, its type and the parsed beam it belongs to;
            // that is all the clean-cut parser gets here.
            var cut = new CutInfo { CutFaces = new List<FaceInfo>(), Position = end, Type = type, HostSolidData = parsed };
            // The parser must return exactly one operation, and it must be a MachineOperation;
            // otherwise the helper fails before anything is serialized.
            var machineCut = Assert.IsType<MachineOperation>(Assert.Single(new CleanCutParserBTL().Calculate(parsed, cut)));
            var sawCut = SawCut210.CreateOperation(new Document("Beams"), machineCut);
            var writer = new StringWriter();
            new XmlSerializer(typeof(SawCut210)).Serialize(writer, sawCut);
            return writer.ToString();
        }

        [Fact]
        public void The_start_and_end_cuts_are_written_as_left_and_right_saw_cuts_in_degrees_and_millimetres()
        {
            var parsed = TestBeams.Parse(TestBeams.SideProfile(TestBeams.Square));

            string start = Written(parsed, CutPosition.Left, CutType.StartCut);
            string end = Written(parsed, CutPosition.Right, CutType.EndCut);

            Assert.Contains("Orientation=\"Left\"", start);
            // The start cut lies at the beam's origin, 0 mm; the end cut lies at 10 ft × 304.8 =
            // 3048 mm and is square to the beam, with both angle and bevel at 90 degrees.
            Assert.Contains("LengthMeas=\"0\"", start);
            Assert.Contains("Orientation=\"Right\"", end);
            Assert.Contains("Angle=\"90\"", end);
            Assert.Contains("Bevel=\"90\"", end);
            Assert.Contains("LengthMeas=\"3048\"", end);
        }
    }
}
