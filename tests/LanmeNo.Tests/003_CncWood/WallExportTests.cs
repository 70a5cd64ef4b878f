using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BTLxXml;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.CncUtils.ExportDestination.Model;
using LanmeNo.CncWood;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Spida;
using LanmeNo.CncWood.BuisnessLogic.Export;
using LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J2, "export all walls" (cExportAllWalls): behind the licence check Core.ExportFrame hands the
    /// walls to FrameCncExporterByConfigInHost. Its configuration window is WPF, so the test takes up
    /// what that window hands on (the default configuration, as Core.CheckConfigsForProjectInformation
    /// leaves it) and follows the exporter's steps from there on a framed wall of the stand-in. The file
    /// itself is written by PersistData through a folder creator whose warnings name WinForms, so the test
    /// reads the job that PersistData would write.
    /// </summary>
    [Collection("Core saw type")]
    public class WallExportTests
    {
        /// <summary>The default configuration as Core.CheckConfigsForProjectInformation leaves it.</summary>
        internal static FrameAnalyzerConfiguration Config(DocumentContainer docH)
        {
            var config = new FrameAnalyzerConfiguration(docH, true);
            ExportConfiguration.AssignDefaultProjectInfoForConfigIfEmpty(config.ExportConfig);
            Assert.True(config.ExportConfig.CheckIfProjectInformationAvailableAndParametersAreSetAndExist());
            // The members' mark label rules as the marking configuration window saves them (MarkingConfigTreeWindowVM)
            config.MarkingConfig.PlatesMarkingRules.MarkLabelNamingRule = new NamingRuleByParameter();
            config.MarkingConfig.StudsMarkingRules.MarkLabelNamingRule = new NamingRuleByParameter();
            return config;
        }

        /// <param name="choose">what the configuration window's user chose (the layers to export ...), if anything</param>
        internal static List<IParsedHost> Analyzed(DocumentContainer docH, HostType hostType, HostObject host, System.Action<FrameAnalyzerConfiguration> choose = null)
        {
            var config = Config(docH);
            choose?.Invoke(config);
            // FrameMembersFiltersProcessor's marking check and configuration filter name WinForms (their messages):
            // with nothing filtered out they hand the frames on as they are.
            return Frames(docH, hostType, host, config).SelectMany(f => FrameCncExporterByConfigInHost.AnalyzeFrame(f, docH, hostType)).ToList();
        }

        /// <summary>The export frames of the host with the configuration.</summary>
        internal static List<ICncFrame> Frames(DocumentContainer docH, HostType hostType, HostObject host, FrameAnalyzerConfiguration config)
        {
            GLOBAL_STATE.WPT = WallPlusType.Export;
            GLOBAL_STATE.InitFrameHostType(hostType);
            // AllFrameDataProvider names WinForms (its "nothing to export" message): what it hands on for a framed host.
            var hosts = new List<WallAndFrames> { WallAndFrames.GetMainFrame(new FramingHost(host)) };
            Assert.NotNull(hosts[0]);

            var collector = LayersMembersCollector.Create(docH).SetMaterial(StructuralMaterialType.Wood);
            List<ICncFrame> frames = new CncFrameCreatorByHostWithConfig(docH, CncFrameFactory.Create(docH, collector, hostType))
                .CreateLayeredFrame(hosts.Select(h => new WallAndFramesWithConfig(h, config)).ToList());
            Assert.NotEmpty(frames);
            return frames;
        }

        /// <summary>The Hundegger BVX2 parts written for the host: its members as the saw cuts them.</summary>
        internal static List<RectangularPart> Bvx2Parts(DocumentContainer docH, HostType hostType, HostObject host) =>
            Bvx2Parts(docH, hostType, Analyzed(docH, hostType, host));

        /// <summary>The Hundegger BVX2 parts written for the analyzed frames.</summary>
        internal static List<RectangularPart> Bvx2Parts(DocumentContainer docH, HostType hostType, List<IParsedHost> parsed)
        {
            Assert.NotEmpty(parsed);
            var format = Assert.IsType<HundeggerBvx2Format>(CncFormatUtils.CreateMachineCncDataFormat(CncType.HundeggerBvx2, hostType, docH));
            Assert.True(format.FormatDataForPersistance(parsed));
            return Assert.Single(format.JobsForPersistance).Item2.Parts.Items.Cast<RectangularPart>().ToList();
        }

        [Fact]
        public void A_framed_wall_is_written_for_the_hundegger_bvx2_as_its_plates_and_studs_cut_to_length()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            var wall = ExportModel.FramedWall(doc).Wall;

            var parts = Bvx2Parts(ExportModel.Container(doc), HostType.WallHost, wall);

            // plates 10 ft, studs 8 ft less the two plates (2362.2 mm), all 45x145 laid as 0.5 x 0.125 ft
            Assert.Equal(new[] { 2362.2, 2362.2, 2362.2, 3048, 3048 }, parts.Select(p => p.DimensionX).OrderBy(x => x));
            Assert.All(parts, p => Assert.Equal((152.4, 38.1), (p.DimensionY, p.DimensionZ)));
            Assert.All(parts, p => Assert.Equal(2, p.Operations.Items.OfType<SawCut212>().Count()));
        }

        /// <summary>
        /// Hosts exported under two configurations: the second one's files go to the folder its own
        /// configuration names, not to the one made for the first.
        /// </summary>
        [Fact]
        public void Each_export_configuration_gets_a_folder_creator_of_its_own()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var docH = ExportModel.Container(ExportModel.Project());
            var first = Config(docH);
            var second = Config(docH);
            second.ExportConfig.GUID = System.Guid.NewGuid().ToString();
            var cached = new FileNameAndFolderCachedProvider(docH, HostType.WallHost);

            cached.Provide(first);
            Assert.Same(second, ((FolderCreatorGeneral)cached.Provide(second).FolderCreator).FrameAnalyzerConfig);
        }

        /// <summary>
        /// The Spida writer makes its job from the BTLx engine's job for the same members (the BTLx analyzer's
        /// layer sorter names WinForms: a wall of one layer needs no sorting).
        /// </summary>
        [Fact]
        public void A_framed_wall_is_formatted_for_spida_from_the_btlx_job()
        {
            using var saw = ExportModel.Saw(CncType.Spida);
            var doc = ExportModel.Project();
            var wall = ExportModel.FramedWall(doc).Wall;
            var docH = ExportModel.Container(doc);
            var config = Config(docH);
            var parsed = BeamExportTests.Analyzed(docH, HostType.WallHost, Frames(docH, HostType.WallHost, wall, config), config, new LayerSorterVoid { DocH = docH });

            var format = Assert.IsType<SpidaFormat>(CncFormatUtils.CreateMachineCncDataFormat(CncType.Spida, HostType.WallHost, docH));
            Assert.True(format.FormatDataForPersistance(parsed));
            var job = Assert.Single((List<BTLx>)typeof(SpidaFormat).GetProperty("JobsForPersistance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(format));
            Assert.Equal(new[] { 2362.2, 2362.2, 2362.2, 3048, 3048 }, job.Project.Parts.Part.Select(p => p.Length).OrderBy(x => x));
        }

        /// <summary>Frames made by a factory keep its host type when another export's factory is made meanwhile.</summary>
        [Fact]
        public void A_frame_factory_keeps_its_host_type_when_another_factory_is_made()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            var wall = ExportModel.FramedWall(doc).Wall;
            var docH = ExportModel.Container(doc);
            GLOBAL_STATE.WPT = WallPlusType.Export;
            GLOBAL_STATE.InitFrameHostType(HostType.WallHost);
            var collector = LayersMembersCollector.Create(docH).SetMaterial(StructuralMaterialType.Wood);

            var wallFactory = CncFrameFactory.Create(docH, collector, HostType.WallHost);
            CncFrameFactory.Create(docH, collector, HostType.Clt);
            var frame = wallFactory.CreateCncFrame(Config(docH), WallAndFrames.GetMainFrame(new FramingHost(wall)));

            Assert.Equal(HostType.WallHost, frame.GetExportedHostType());
        }
    }
}
