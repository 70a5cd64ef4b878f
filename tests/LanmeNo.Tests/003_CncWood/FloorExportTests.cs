using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J3, "export all floors" (cExportAllFloors): Core.ExportFrame hands the floors to the same
    /// FrameCncExporterByConfigInHost as the walls, with the floor host kind; the test follows its
    /// steps from the default configuration on a framed floor of the stand-in to the job PersistData writes.
    /// </summary>
    [Collection("Core saw type")]
    public class FloorExportTests
    {
        [Fact]
        public void A_framed_floor_is_written_for_the_hundegger_bvx2_as_its_rims_and_joists_cut_to_length()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            var floor = ExportModel.FramedFloor(doc).Floor;

            var parts = WallExportTests.Bvx2Parts(ExportModel.Container(doc), HostType.FloorHost, floor);

            // rims 10 ft, joists 8 ft less the two rims (2362.2 mm), each with its two end saw cuts
            Assert.Equal(new[] { 2362.2, 2362.2, 2362.2, 3048, 3048 }, parts.Select(p => p.DimensionX).OrderBy(x => x));
            Assert.All(parts, p => Assert.Equal(2, p.Operations.Items.OfType<SawCut212>().Count()));
        }
    }
}
