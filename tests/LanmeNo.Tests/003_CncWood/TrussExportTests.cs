using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J5, "export trusses" (cExportTrussBeams): Core.ExportFrame hands the selected truss to FrameCncExporter&lt;Truss&gt;,
    /// whose configuration window is WPF and whose member filters name WinForms; the test takes its steps from the
    /// selection on: the trusses its data provider finds, the factory's frame of their members with the default
    /// configuration, the saw's analyzer as AnalyzeFrames makes it, and the job PersistData writes.
    /// </summary>
    [Collection("Core saw type")]
    public class TrussExportTests
    {
        [Fact]
        public void A_selected_truss_is_written_for_the_hundegger_bvx2_as_its_chords_and_web_cut_to_length()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            var trussType = doc.AddElement(new TrussType { Name = "Parallel chord" });
            var truss = Truss.Create(doc, trussType.Id, ElementId.InvalidElementId, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)));
            // In the truss's plane (XZ): chords 10 ft long at the bottom and top of a 4 ft truss, a web between them.
            var timber = ExportModel.Timber(doc, "45x145");
            double w = ExportModel.StudWidth, h = w / 2;
            foreach (var (start, end, usage, kind) in new[]
            {
                (new XYZ(0, 0, h), new XYZ(10, 0, h), StructuralInstanceUsage.TrussChord, TrussMemberType.BottomChord),
                (new XYZ(0, 0, 4 - h), new XYZ(10, 0, 4 - h), StructuralInstanceUsage.TrussChord, TrussMemberType.TopChord),
                (new XYZ(5, 0, w), new XYZ(5, 0, 4 - w), StructuralInstanceUsage.TrussWeb, TrussMemberType.Web),
            })
            {
                var member = ExportModel.Member(doc, timber, start, end, XYZ.BasisY, w, ExportModel.StudDepth);
                member.StructuralUsage = usage;
                truss.AddMember(member.Id, kind);
            }
            var docH = ProviderModel.Container(doc, truss);
            GLOBAL_STATE.WPT = WallPlusType.Export;
            GLOBAL_STATE.InitFrameHostType(HostType.Truss);

            var trusses = FrameAnalyzerFactoryUtils.CreateFrameDataProvider<Truss>(docH, HostType.Truss, false).Provide(docH);
            Assert.Same(truss, Assert.Single(trusses));
            var config = WallExportTests.Config(docH);
            var frames = FrameAnalyzerFactoryUtils.CreateFrameFactory<Truss>(docH, HostType.Truss).CreateLayeredFrame(trusses, config);
            frames.ForEach(x => x.FrameAnalyzerConfig = config);
            var parsed = frames.SelectMany(frame =>
            {
                var analyzer = FrameAnalyzerFactoryUtils.CreateHostFrameAnalyzer(CncType.HundeggerBvx2, docH, HostType.Truss, config, false);
                analyzer.FrameAnalyzerConfig = config;
                analyzer.RotationCalculatorProvider = RotationCalculatorFactory.Construct();
                analyzer.HostBoundingPlanesProvider = FrameAnalyzerFactoryUtils.CreateHostBoundingPlanesProvider(docH, CncType.HundeggerBvx2, HostType.Truss, config);
                return analyzer.Analyze(new List<ICncFrame> { frame });
            }).ToList();

            var parts = WallExportTests.Bvx2Parts(docH, HostType.Truss, parsed);
            // the two chords 10 ft (3048 mm), the web 4 ft less the chords (1143 mm), all 45x145, cut square at both ends
            Assert.Equal(new[] { 1143, 3048, 3048.0 }, parts.Select(p => p.DimensionX).OrderBy(x => x));
            Assert.All(parts, p => Assert.Equal((152.4, 38.1), (p.DimensionY, p.DimensionZ)));
            Assert.All(parts, p => Assert.Equal(2, p.Operations.Items.OfType<SawCut212>().Count()));
        }
    }
}
