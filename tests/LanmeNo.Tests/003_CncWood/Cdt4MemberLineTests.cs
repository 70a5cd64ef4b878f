/*
 * Checks how Cdt4Format.MemberToString writes one insulation member as a colon-separated line
 * ending in a semicolon, converting feet to millimetres, with and without trailing zeros and under
 * a decimal-comma culture. Each test builds its own container, member and default configuration,
 * so the only state they share is the thread's culture, which the second test restores.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// The Randek CDT4 line of a frame member: its code, then its length, width, height and bottom-left corner
    /// (shifted by the frame's offset along the line) in millimetres, then its name; the numbers keep two
    /// decimals when the configuration keeps trailing zeros.
    /// </summary>
    public class Cdt4MemberLineTests
    {
        [Fact]
        public void An_insulation_member_is_written_in_millimetres_from_its_corner_shifted_by_the_offset()
        {
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(new Document("Frame")) });
            var cdt4 = new Cdt4Format(docH, null);
            // The sizes are in feet: 10 x 2 x 0.5 ft is written as 3048 x 609.6 x 152.4 mm.
            var member = new MemberM
            {
                MemberType = ComponentType.Insulation, Name = "Wool", Length = 10, Width = 2, Height = 0.5,
                CornerPoints = new BoundaryPointsByFrame { BLPbyFrameBP = new XYZ(1, 0, 0.25) },
            };
            var config = new FrameAnalyzerConfiguration(null, false) { ExportConfig = new ExportConfiguration() };

            // The corner's X of 1 ft plus the 0.5 ft offset gives 1.5 ft, or 457.2 mm; its Z of
            // 0.25 ft gives 76.2 mm, and Y stays 0.
            Assert.Equal("INS:3048:609.6:152.4:457.2:0:76.2:Wool;", cdt4.MemberToString(config, member, 0.5));
            // This changes the same configuration object, so the next call writes two decimals,
            // and 0 becomes 0.00.
            config.ExportConfig.AssemblyStationConfig.KeepTrailingZeros = true;
            Assert.Equal("INS:3048.00:609.60:152.40:457.20:0.00:76.20:Wool;", cdt4.MemberToString(config, member, 0.5));
        }

        [Fact]
        public void A_member_line_keeps_decimal_points_where_the_culture_writes_decimal_commas()
        {
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(new Document("Frame")) });
            var member = new MemberM
            {
                MemberType = ComponentType.Insulation, Name = "Wool", Length = 10, Width = 2, Height = 0.5,
                CornerPoints = new BoundaryPointsByFrame { BLPbyFrameBP = new XYZ(1, 0, 0.25) },
            };
            var config = new FrameAnalyzerConfiguration(null, false) { ExportConfig = new ExportConfiguration() };
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // Under de-DE, 609.6 would be formatted as 609,6; the expected line still holds
            // points.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal("INS:3048:609.6:152.4:457.2:0:76.2:Wool;", new Cdt4Format(docH, null).MemberToString(config, member, 0.5));
            }
            finally
            {
                // Restoring the culture in finally means a failed assertion cannot leave the
                // German culture in place for later tests on this thread.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
