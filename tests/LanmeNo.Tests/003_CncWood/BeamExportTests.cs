using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J6, "export beam" (cExportBeam): Core.ExportFrame hands the selected beam to FrameCncExporter&lt;Element&gt;,
    /// whose ExportData names WinForms (its "all filtered out" message) and whose configuration window is WPF;
    /// the test takes its steps from the selected beam on: the factory's frame of the beam with the default
    /// configuration, the saw's analyzer as AnalyzeFrames makes it, and the job PersistData writes.
    /// </summary>
    [Collection("Core saw type")]
    public class BeamExportTests
    {
        [Fact]
        public void A_selected_beam_is_written_for_the_hundegger_bvx2_at_its_length()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            var beam = ExportModel.Member(doc, ExportModel.Timber(doc, "45x145"), XYZ.Zero, new XYZ(10, 0, 0), XYZ.BasisZ, ExportModel.StudWidth, ExportModel.StudDepth);
            var docH = ExportModel.Container(doc);
            GLOBAL_STATE.WPT = WallPlusType.Export;
            GLOBAL_STATE.InitFrameHostType(HostType.StructuralFraming);

            var config = WallExportTests.Config(docH);
            var frames = FrameAnalyzerFactoryUtils.CreateFrameFactory<Element>(docH, HostType.StructuralFraming).CreateLayeredFrame(new List<Element> { beam }, config);
            frames.ForEach(x => x.FrameAnalyzerConfig = config);
            var parsed = frames.SelectMany(frame =>
            {
                var analyzer = FrameAnalyzerFactoryUtils.CreateHostFrameAnalyzer(CncType.HundeggerBvx2, docH, HostType.StructuralFraming, config, false);
                analyzer.FrameAnalyzerConfig = config;
                analyzer.RotationCalculatorProvider = RotationCalculatorFactory.Construct();
                analyzer.HostBoundingPlanesProvider = FrameAnalyzerFactoryUtils.CreateHostBoundingPlanesProvider(docH, CncType.HundeggerBvx2, HostType.StructuralFraming, config);
                return analyzer.Analyze(new List<ICncFrame> { frame });
            }).ToList();

            var parts = WallExportTests.Bvx2Parts(docH, HostType.StructuralFraming, parsed);
            // the beam, 10 ft (3048 mm) of 45x145, cut square at both ends
            var part = Assert.Single(parts);
            Assert.Equal((3048, 152.4, 38.1), (part.DimensionX, part.DimensionY, part.DimensionZ));
            Assert.Equal(2, part.Operations.Items.OfType<SawCut212>().Count());
        }
    }
}
