using Autodesk.Revit.DB;
using LanmeNo.CncWood.ExporterConfiguration;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// A part for which its own export configuration was chosen is exported with that one; every
    /// other part of the frame with the frame's.
    /// </summary>
    public class FrameAnalyzerConfigurationTests
    {
        [Fact]
        public void A_part_with_a_configuration_of_its_own_gets_it_and_the_others_get_the_frames()
        {
            var doc = new Document("Frame");
            var chosen = doc.AddElement(new FamilyInstance());
            var other = doc.AddElement(new FamilyInstance());
            var frameConfig = new FrameAnalyzerConfiguration(null, false) { ExportConfig = new ExportConfiguration { ConfigurationName = "Walls" } };
            var partConfig = new FrameAnalyzerConfiguration(null, false) { ExportConfig = new ExportConfiguration { ConfigurationName = "Sheathing" } };
            frameConfig.SeparatePartsConfig.Add(chosen.UniqueId, partConfig);

            Assert.Equal("Sheathing", frameConfig.GetConfigForPart(chosen).ExportConfig.ConfigurationName);
            Assert.Equal("Walls", frameConfig.GetConfigForPart(other).ExportConfig.ConfigurationName);
        }
    }
}
