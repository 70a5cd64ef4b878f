using System.Linq;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J4, "export all roofs" (cExportAllRoofs): Core.ExportFrame hands the roofs to the same
    /// FrameCncExporterByConfigInHost as the walls, with the roof host kind; the test follows its
    /// steps from the default configuration on a framed sloped roof of the stand-in to the job PersistData writes.
    /// </summary>
    [Collection("Core saw type")]
    public class RoofExportTests
    {
        [Fact]
        public void A_framed_sloped_roof_is_written_for_the_hundegger_bvx2_as_its_members_cut_to_length()
        {
            using var saw = ExportModel.Saw(CncType.HundeggerBvx2);
            var doc = ExportModel.Project();
            var roof = ExportModel.FramedRoof(doc).Roof;

            var parts = WallExportTests.Bvx2Parts(ExportModel.Container(doc), HostType.RoofHost, roof);

            // eave and ridge members 10 ft, rafters 8 ft up the slope less those two (2362.2 mm), each with its two end saw cuts
            Assert.Equal(new[] { 2362.2, 2362.2, 2362.2, 3048, 3048 }, parts.Select(p => p.DimensionX).OrderBy(x => x));
            Assert.All(parts, p => Assert.Equal(2, p.Operations.Items.OfType<SawCut212>().Count()));
        }
    }
}
