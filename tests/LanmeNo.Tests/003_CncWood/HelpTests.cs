using LanmeNo.CncWood.Commands;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J13: the help command opens the address cEHelp.GetHelpURL gives (the same one every window and the
    /// ribbon's contextual help use). The package names none here, so the saw type picks it: the CoFrame
    /// saw has its own page, every other saw the exporter's. (cAbout ends in Manager.ShowAboutInfo, a
    /// WinForms message box, which doesn't run on Linux.)
    /// </summary>
    [Collection("Core saw type")]
    public class HelpTests
    {
        [Fact]
        public void The_CoFrame_saw_has_its_own_help_page_and_the_other_saws_the_exporters()
        {
            using (ExportModel.Saw(CncType.CoFrameSAW3D1D))
            {
                Assert.Equal("http://www.vendor.example/products/cnc-saw/e-help", cEHelp.GetHelpURL());
            }

            using (ExportModel.Saw(CncType.CncThermwood))
            {
                Assert.Equal("http://www.vendor.example/CNC-Export-E-Help-001", cEHelp.GetHelpURL());
            }
        }
    }
}
