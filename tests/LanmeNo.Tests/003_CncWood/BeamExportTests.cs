using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CncWood.BuisnessLogic.Frame;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.CncWood.Service.CncDataFormat;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J6, "export beam" (cExportBeam) and "export CLT panel" (cExportCltPanel), and J8, "export schedule
    /// beams" (cExportScheduleBeams): Core.ExportFrame hands what is selected, or the schedule in view, to
    /// FrameCncExporter, whose ExportData names WinForms (its "all filtered out" message) and whose
    /// configuration window is WPF; the tests take its steps from what it exports on: the factory's frames
    /// with the default configuration, its layers filter, the saw's analyzer as AnalyzeFrames makes it,
    /// and the job PersistData writes.
    /// </summary>
    [Collection("Core saw type")]
    public class BeamExportTests
    {
        /// <summary>FrameCncExporter's steps from the exported hosts to the analyzed frames.</summary>
        /// <param name="layerSorter">
        /// instead of the saw's own layer sorter, where that names WinForms (its "too many layers" message)
        /// </param>
        internal static List<IParsedHost> Analyzed<T>(DocumentContainer docH, HostType hostType, List<T> hosts, ILayerSorter layerSorter = null)
        {
            GLOBAL_STATE.WPT = WallPlusType.Export;
            GLOBAL_STATE.InitFrameHostType(hostType);
            var config = WallExportTests.Config(docH);
            var frames = FrameAnalyzerFactoryUtils.CreateFrameFactory<T>(docH, hostType).CreateLayeredFrame(hosts, config);
            frames.ForEach(x => x.FrameAnalyzerConfig = config);
            frames = frames.Select(frame => frame.FilterOutLayers(config.ExportConfig.FrameElementsConfig.ExportLayers)
                .FilterOutLayers(config.ExportConfig.FrameElementsConfig.MinimalLayerThickness)).ToList();
            return Analyzed(docH, hostType, frames, config, layerSorter);
        }

        /// <summary>FrameCncExporter.AnalyzeFrames: each frame by the saw's analyzer.</summary>
        internal static List<IParsedHost> Analyzed(DocumentContainer docH, HostType hostType, List<ICncFrame> frames, FrameAnalyzerConfiguration config, ILayerSorter layerSorter = null) =>
            frames.SelectMany(frame =>
            {
                var analyzer = FrameAnalyzerFactoryUtils.CreateHostFrameAnalyzer(LanmeNo.CncWood.Core.SawType, docH, hostType, config, false);
                analyzer.FrameAnalyzerConfig = config;
                analyzer.RotationCalculatorProvider = RotationCalculatorFactory.Construct();
                analyzer.HostBoundingPlanesProvider = FrameAnalyzerFactoryUtils.CreateHostBoundingPlanesProvider(docH, LanmeNo.CncWood.Core.SawType, hostType, config);
                analyzer.LayerSorter = layerSorter ?? analyzer.LayerSorter;
                return analyzer.Analyze(new List<ICncFrame> { frame });
            }).ToList();

        [Fact]
        public void A_selected_beam_is_written_for_the_hundegger_bvx2_at_its_length()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            var beam = ExportModel.Member(doc, ExportModel.Timber(doc, "45x145"), XYZ.Zero, new XYZ(10, 0, 0), XYZ.BasisZ, ExportModel.StudWidth, ExportModel.StudDepth);
            var docH = ExportModel.Container(doc);

            var parts = WallExportTests.Bvx2Parts(docH, HostType.StructuralFraming, Analyzed(docH, HostType.StructuralFraming, new List<Element> { beam }));
            // the beam, 10 ft (3048 mm) of 45x145, cut square at both ends
            var part = Assert.Single(parts);
            Assert.Equal((3048, 152.4, 38.1), (part.DimensionX, part.DimensionY, part.DimensionZ));
            Assert.Equal(2, part.Operations.Items.OfType<SawCut212>().Count());
        }

        /// <summary>cExportCltPanel: the selected part, a wall's CLT core layer, is written as one panel.</summary>
        [Fact]
        public void A_selected_clt_part_is_written_for_the_hundegger_bvx2_as_one_panel()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            var docH = ProviderModel.Container(doc, ExportModel.CltPart(doc).Panel);
            var selected = FrameAnalyzerFactoryUtils.CreateFrameDataProvider<Element>(docH, HostType.StructuralPanel, false).Provide(docH);

            var parsed = Analyzed(docH, HostType.StructuralPanel, selected);

            var format = Assert.IsType<HundeggerBvx2Format>(CncFormatUtils.CreateMachineCncDataFormat(CncType.HundeggerBvx2, HostType.StructuralPanel, docH));
            Assert.True(format.FormatDataForPersistance(parsed));
            var sheet = Assert.IsType<PolygonalPart>(Assert.Single(Assert.Single(format.JobsForPersistance).Item2.Parts.Items));
            // the panel 10 ft by 8 ft (3048 x 2438.4 mm), the layer's 0.5 ft (152.4 mm) thick
            Assert.Equal((3048, 2438.4, 152.4), (sheet.FrameBox.DimensionX, sheet.FrameBox.DimensionY, sheet.Thickness));
        }

        /// <summary>
        /// J8: the schedule in view (ScheduleViewDataProvider, whose prompt names WinForms, hands on the active
        /// view) lists wooden beams of 6, 8 and 10 ft and a steel one; each wooden beam is written at its length.
        /// </summary>
        [Fact]
        public void A_schedule_of_beams_is_written_for_the_hundegger_bvx2_as_its_wooden_beams()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            ProviderModel.Beam(doc, StructuralMaterialType.Wood, 0, 6);
            ProviderModel.Beam(doc, StructuralMaterialType.Wood, 2, 8);
            ProviderModel.Beam(doc, StructuralMaterialType.Steel, 4);
            ProviderModel.Beam(doc, StructuralMaterialType.Wood, 6, 10);
            doc.ActiveView = ViewSchedule.CreateSchedule(doc, Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming).Id);
            var docH = ExportModel.Container(doc);

            var parts = WallExportTests.Bvx2Parts(docH, HostType.Schedule, Analyzed(docH, HostType.Schedule, new List<View> { doc.ActiveView }));

            Assert.Equal(new[] { 1828.8, 2438.4, 3048 }, parts.Select(p => p.DimensionX).OrderBy(x => x));
        }
    }
}
