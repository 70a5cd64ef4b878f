using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using HundeggerScValueObject;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Tests.GeometryAnalyzer;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// The Hundegger SC part the writer makes of a beam 10 ft long along X (0.5 ft wide, 1 ft high) with a
    /// notch 0.25 ft deep and 1 ft long across its top from x = 4, as 004's Hundegger chain parses it. The
    /// part is what the writer serialises into the job file (the part maker is private: reached by reflection):
    /// its size in whole millimetres, then a saw cut at each end (the start one oriented right, the end one
    /// left) and the notch as a lap measured from its middle, in millimetres and degrees.
    /// </summary>
    [Collection("Core saw type")]
    public class HundeggerScPartTests
    {
        /// <summary>
        /// The job of a framed wall for the Hundegger SC serializes as PersistData writes it (005's Serializer,
        /// whose error message names WinForms, serializes the job's type) and reads back with its parts.
        /// </summary>
        [Fact]
        public void A_framed_walls_job_serializes_and_reads_back_with_its_parts()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerSC1);
            var doc = ExportModel.Project();
            var wall = ExportModel.FramedWall(doc).Wall;
            var docH = ExportModel.Container(doc);
            var format = CncFormatUtils.CreateMachineCncDataFormat(CncType.HundeggerSC1, HostType.WallHost, docH);
            Assert.True(format.FormatDataForPersistance(WallExportTests.Analyzed(docH, HostType.WallHost, wall)));
            var jobs = (List<Tuple<string, FrameAnalyzerConfiguration, JobType>>)typeof(HundeggerSc1Format)
                .GetProperty("JobsForPersistance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(format);

            var serializer = new XmlSerializer(typeof(JobType));
            using var written = new StringWriter();
            serializer.Serialize(written, Assert.Single(jobs).Item3);
            var read = (JobType)serializer.Deserialize(new StringReader(written.ToString()));

            // plates 10 ft, studs 8 ft less the two plates, in whole millimetres
            Assert.Equal(new[] { 2362d, 2362d, 2362d, 3048d, 3048d }, read.Parts.Select(p => p.Length).OrderBy(x => x));
        }

        [Fact]
        public void A_notched_beam_becomes_a_part_of_its_size_with_saw_cuts_and_a_lap()
        {
            var doc = new Document("Beams");
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) });
            var beam = TestBeams.Beam(doc, TestBeams.SideProfile((0, -0.5), (10, -0.5), (10, 0.5), (5, 0.5), (5, 0.25), (4, 0.25), (4, 0.5), (0, 0.5)));
            IParsedBeamWithCuts parsed = new BeamParserForCutsHundegerProvider(docH).Provide().Parse(beam, Transform.Identity);
            var format = new HundeggerSc1Format(docH, null);

            var part = (HundeggerScValueObject.PartType)typeof(HundeggerSc1Format).GetMethod("CreatePart", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(format, new object[] { parsed, new FrameAnalyzerConfiguration(null, false) { ExportConfig = new ExportConfiguration() } });

            Assert.Equal((3048d, 152d, 305d), (part.Length, part.Width, part.Height));
            Assert.Equal(new[] { ItemsChoiceType.SawCut, ItemsChoiceType.Lap, ItemsChoiceType.SawCut }, part.Operations.OperationChoiseTypeArray);
            var start = (SawCutType)part.Operations.Items[0];
            var lap = (SeatCutType)part.Operations.Items[1];
            var end = (SawCutType)part.Operations.Items[2];
            Assert.Equal((PartEndEnumerationType.Right, 0d), (start.Orientation, start.LengthMeas));
            Assert.Equal((PartEndEnumerationType.Left, 3048d, 90d, 90d), (end.Orientation, end.LengthMeas, end.Angle, end.Bevel));
            Assert.Equal((1371.6, 304.8, 76.2), (lap.LengthMeas, lap.Length, lap.CrossMeas2));
        }
    }
}
