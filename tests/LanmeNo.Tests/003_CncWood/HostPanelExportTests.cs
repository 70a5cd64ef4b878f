using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J7, "export host CLT panels" (cExportHostCltPanels): Core.ExportFrame hands the selected wall to
    /// FrameCncExporterByConfigInHost as a single host (HostType.WallHostSingle). The test follows the exporter's
    /// steps after its configuration window as WallExportTests does, with the layers to export the window offers
    /// set to the CLT panels, on a framed wall whose core layer was made a part.
    /// </summary>
    [Collection("Core saw type")]
    public class HostPanelExportTests
    {
        [Fact]
        public void A_walls_clt_panel_is_written_for_the_hundegger_bvx2_as_one_panel_of_the_layers_thickness()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            var wall = ExportModel.CltPart(doc).Wall;
            var docH = ExportModel.Container(doc);

            var parsed = WallExportTests.Analyzed(docH, HostType.WallHostSingle, wall,
                config => config.ExportConfig.FrameElementsConfig.ExportLayers = ExporteLayersType.CLTPanel);

            var format = Assert.IsType<HundeggerBvx2Format>(CncFormatUtils.CreateMachineCncDataFormat(CncType.HundeggerBvx2, HostType.WallHostSingle, docH));
            Assert.True(format.FormatDataForPersistance(parsed));
            var part = Assert.Single(Assert.Single(format.JobsForPersistance).Item2.Parts.Items);
            var sheet = Assert.IsType<PolygonalPart>(part);
            // the panel 10 ft by 8 ft (3048 x 2438.4 mm), the layer's 0.5 ft (152.4 mm) thick
            Assert.Equal((3048, 2438.4, 152.4), (sheet.FrameBox.DimensionX, sheet.FrameBox.DimensionY, sheet.Thickness));
        }
    }
}
