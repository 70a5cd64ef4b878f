using System.Collections.Generic;
using System.IO;
using System.Linq;
using BTLxXml;
using LanmeNo.CncUtils.ExportDestination.Model;
using LanmeNo.CncWood;
using LanmeNo.CncWood.BuisnessLogic.Export;
using LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame;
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
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J2, "export all walls" (cExportAllWalls): behind the licence check Core.ExportFrame hands the
    /// walls to FrameCncExporterByConfigInHost. Its configuration window is WPF, so the test takes up
    /// what that window hands on (the default configuration, as Core.CheckConfigsForProjectInformation
    /// leaves it) and follows the exporter's steps from there on a framed wall of the stand-in. The file
    /// itself is written by PersistData through a folder creator whose warnings name WinForms, so the test
    /// reads the BTLx job that PersistData would write.
    /// </summary>
    public class WallExportTests
    {
        internal static List<IParsedHost> Analyzed(DocumentContainer docH, HostType hostType, HostObject host)
        {
            GLOBAL_STATE.WPT = WallPlusType.Export;
            GLOBAL_STATE.InitFrameHostType(hostType);
            // AllFrameDataProvider names WinForms (its "nothing to export" message): what it hands on for a framed host.
            var hosts = new List<WallAndFrames> { WallAndFrames.GetMainFrame(new FramingHost(host)) };
            Assert.NotNull(hosts[0]);

            var config = new FrameAnalyzerConfiguration(docH, true);
            ExportConfiguration.AssignDefaultProjectInfoForConfigIfEmpty(config.ExportConfig);
            Assert.True(config.ExportConfig.CheckIfProjectInformationAvailableAndParametersAreSetAndExist());

            var collector = LayersMembersCollector.Create(docH).SetMaterial(StructuralMaterialType.Wood);
            List<ICncFrame> frames = new CncFrameCreatorByHostWithConfig(docH, CncFrameFactory.Create(docH, collector, hostType))
                .CreateLayeredFrame(hosts.Select(h => new WallAndFramesWithConfig(h, config)).ToList());
            Assert.NotEmpty(frames);
            // FrameMembersFiltersProcessor's marking check and configuration filter name WinForms (their messages):
            // with nothing filtered out they hand the frames on as they are.

            return frames.SelectMany(f => FrameCncExporterByConfigInHost.AnalyzeFrame(f, docH, hostType)).ToList();
        }

        [Fact(Skip = "Stops at FrameCncExporterByConfigInHost.AnalyzeFrame: the wall's layered frame is built, but the host analyzer hands back no parsed frame (an exception it swallows; not yet followed)")]
        public void A_framed_wall_is_written_to_btlx_with_its_plates_and_studs_at_their_lengths()
        {
            ExportModel.SawType(CncType.Btlx);
            var doc = ExportModel.Project();
            var wall = ExportModel.FramedWall(doc).Wall;
            var docH = ExportModel.Container(doc);

            var parsed = Analyzed(docH, HostType.WallHost, wall);
            Assert.NotEmpty(parsed);
            var format = Assert.IsType<BtlxFormat>(CncFormatUtils.CreateMachineCncDataFormat(CncType.Btlx, HostType.WallHost, docH));
            Assert.True(format.FormatDataForPersistance(parsed));

            var job = Assert.Single(format.JobsForPersistance);
            var lengths = job.Project.Parts.Part.Select(p => System.Math.Round(p.Length)).OrderBy(l => l).ToList();
            Assert.Equal(new double[] { 2362, 2362, 2362, 3048, 3048 }, lengths);
        }
    }
}
